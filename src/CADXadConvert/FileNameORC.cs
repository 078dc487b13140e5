/*
 * Turns floor text in drawing file names into floor names and numeric floor codes.
 * GetFloorByFileName cuts the floor phrase out of a name. GetCodesByFloor and FloorNameToNum map
 * such a phrase to codes: named floors get fixed values (首层 1, 屋顶层 300, 基础层 -300, 设备层 299.5), and
 * on a single floor value 地下 or 负 negates it while 夹层 adds 0.5. GetFloor returns parallel lists of
 * codes and names in ascending code order, recursing on list pieces. Chinese numerals go through
 * CnNum2ArabNum, which hands some forms to ConvertToArabic and undoes its own reversed build with
 * ReverseInt, while ArabNum2CnNum turns numbers back into Chinese for display names. The class
 * holds no fields, so calls do not depend on each other.
 */
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braletor.XadConvert
{
    public class FileNameORC
    {

        /// <summary>
        /// 根据文件名获取楼层名称
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFloorByFileName(string fileName)
        { 
            // Any exception, including one from a null name or from cutting a name that has a
            // keyword but no 层, ends in the catch and returns an empty string.
            try
            {
                int x = -1;
                int lastX = -1;
                // Named floors are searched first. Their position competes with that of the
                // generic numeral pattern below, and the earlier of the two becomes the start of
                // the cut.
                Match m = Regex.Match(fileName, "首层|屋顶层|地下|负|设备层|基础层");
                if (m.Success)
                {
                    x = fileName.IndexOf(m.Value);
                }
                // The character class allows zero characters, so this pattern matches wherever 层
                // appears. Any name containing 层 therefore produces a start position.
                m = Regex.Match(fileName, "[一二三四五六七八九十123456789,;~、；，～]*层");
                if (x == -1)
                {
                    if (m.Success)
                    {
                        x = fileName.IndexOf(m.Value);
                    }
                }
                else
                {
                    int tempX = -1;
                    if (m.Success)
                    {
                        tempX = fileName.IndexOf(m.Value);
                    }
                    // The keyword start wins when it comes first. For example, in 负一层, x stays 0
                    // from 负 rather than 1 from 一层, so the sign is kept in the result.
                    if (tempX != -1 && tempX < x)
                    {
                        x = tempX;                     
                    }
                }
                //取层前所有可能的数字
                if (x == -1)
                {
                    return "";
                }
                // The cut runs from the start to the last 层 inclusive. When 层 is present, the
                // numeral match starts at or before it, so the start never passes the end. For
                // example, 结施-05 二层平面图 gives 二层. A cut that is only 层 carries no floor and becomes
                // empty.
                lastX = fileName.LastIndexOf("层");
                fileName = fileName.Substring(x, lastX - x + 1);
                if(fileName == "层")
                {
                    fileName = "";
                }
                return fileName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 根据楼层名称转换成楼层编码数组，编码数组例如 首层-1，  二层-2，-1~3-> -1,1,2,3
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public string[] GetCodesByFloor(string str)
        {
            // Conversion failures, such as a character CnNum2ArabNum rejects, are caught and give
            // an empty array.
            try
            {
                // floor holds a single value that gets the basement and mezzanine adjustments.
                // codes collects values from lists and ranges, which are added exactly as parsed.
                double? floor = null;
                bool under = false;
                bool isMezz = false;
                List<double?> codes = new List<double?>();
                // The markers are removed before matching so the rest parses as an ordinary floor.
                // For example, 地下二层 becomes 二层 with under set and ends as code -2.
                if (str.Contains("地下") || str.Contains("负"))
                {
                    under = true;
                    str = str.Replace("地下", "").Replace("负", "");
                }
                if (str.Contains("夹层"))
                {
                    isMezz = true;
                    str = str.Replace("夹层", "");
                }
                // Named floors get fixed codes outside the ordinary range. 设备层 is tested first, so
                // any text containing it maps to 299.5.
                if (str.Contains("设备层"))
                {
                    floor = 299.5;
                }
                else if (str.Contains("首层"))
                {
                    floor = 1;
                }
                else if (str.Contains("屋顶层"))
                {
                    floor = 300;
                }
                else if (str.Contains("基础层"))
                {
                    floor = -300;
                }
                else
                {
                    // Arabic text parses directly with the invariant culture, so 3.5 is read with
                    // a dot separator on any machine.
                    str = str.Replace("层", "");
                    if (double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var t))
                    {
                        floor = t;
                    }
                    else
                    {
                        
                        // Splits on ASCII and full-width commas and semicolons and on the
                        // enumeration comma. Tildes are not split here, so ranges stay whole.
                        string[] floors = str.Split(new char[] { ',', ';', '、', '；', '，' }, StringSplitOptions.RemoveEmptyEntries);
                        //单个楼层的情况
                        if (floors.Length == 1 && floors[0].IndexOf('~') == -1 && floors[0].IndexOf('～') == -1)
                        {
                            // Only a lone piece without a tilde counts as one floor, so only it
                            // goes through floor and its adjustments.
                            floor = Convert.ToDouble(CnNum2ArabNum(floors[0]));
                        }
                        else
                        {
                            //多个楼层的情况
                            foreach (var f in floors)
                            {
                                //区间值的处理
                                if (f.IndexOf('~') != -1 || f.IndexOf('～') != -1)
                                {
                                    // A range is split on whichever tilde it contains, and only
                                    // its first and last parts are used as bounds. Values from
                                    // start to end inclusive are added in steps of 1, so 一~三 adds
                                    // 1, 2 and 3. A start above the end adds nothing.
                                    var _s = f.IndexOf('~') != -1 ? f.Split(new char[] { '~' }) : f.Split(new char[] { '～' });
                                    double start = 0, end = 0;
                                    for (int j = 0; j < _s.Length; j++)
                                    {
                                        string q = _s[j];
                                        double tempF = Convert.ToDouble(CnNum2ArabNum(q));
                                        if (j == 0)
                                        {
                                            start = tempF;
                                        }
                                        if (j == _s.Length - 1)
                                        {
                                            end = tempF;
                                        }
                                    }
                                    for (var y = start; y <= end; y++)
                                    {
                                        codes.Add(y);
                                    }
                                }
                                else
                                {
                                    double k = Convert.ToDouble(CnNum2ArabNum(f));
                                    codes.Add(k);
                                }
                            }
                        }
                    }
                }
                if (floor != null)
                {
                    if (isMezz)
                    {
                        floor = floor + 0.5;
                    }
                    if (under)
                    {
                        floor = -floor;
                    }

                    codes.Add(floor);
                }
            
                // Codes are sorted ascending before being turned into strings, so 3,1层 gives 1 and
                // 3.
                codes.Sort();
                var floorCodes = codes.Select(d => d.ToString()).ToArray();
                return floorCodes;
            }
            catch 
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// 楼名名称转楼层编码
        /// 返回楼层编码，例如首层-1，二层-2；多个楼层或区间时返回第一个楼层的编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public double? FloorNameToNum(string str)
        {

            // Unlike GetCodesByFloor there is no catch here, so a character CnNum2ArabNum rejects
            // reaches the caller as an ArgumentException.
            double? floor = null;
            bool under = false;
            bool isMezz = false;
            double[] codes = new double[] { };
            if (str.Contains("地下") || str.Contains("负"))
            {
                under = true;
                str = str.Replace("地下", "").Replace("负", "");
            }
            if (str.Contains("夹层"))
            {
                isMezz = true;
                str = str.Replace("夹层", "");
            }
            if (str.Contains("设备层"))
            {
                floor = 299.5;
            }
            else if (str.Contains("首层"))
            {
                floor = 1;
            }
            else if (str.Contains("屋顶层"))
            {
                floor = 300;
            }
            else if (str.Contains("基础层"))
            {
                floor = -300;
            }
            else
            {
                str = str.Replace("层", "");
                //纯数字的情况
                if (Double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var t))
                {
                    floor = t;
                }
                else
                {
                    // For lists and ranges only the first piece decides the result. floor ?? keeps
                    // the first value once it is set, and for a range that value is its start, so
                    // 三~五 gives 3 and 5,6 gives 5.
                    var floors = str.Split(new char[] { ',', ';', '、', '；', '，' }, StringSplitOptions.RemoveEmptyEntries);
                    //多个楼层的情况
                    foreach (var f in floors)
                    {
                        
                        //区间值的处理
                        if (f.IndexOf('~') != -1 || f.IndexOf('～') != -1)
                        {
                            var a = f.IndexOf('~') != -1 ? f.Split(new char[] { '~' }) : f.Split(new char[] { '～' });
                            double start = 0, end = 0;
                            for (int j = 0; j < a.Length; j++)
                            {
                                string g = a[j];
                                double tempF = Convert.ToDouble(CnNum2ArabNum(g));
                                if (j == 0)
                                {
                                    start = tempF;
                                }
                                if (j == a.Length - 1)
                                {
                                    end = tempF;
                                }
                            }
                            for (var y = start; y <= end; y++)
                            {
                                codes.Append(y);
                            }
                            floor = floor ?? start;
                        }
                        else
                        {
                            floor = floor ?? Convert.ToDouble(CnNum2ArabNum(f));
                        }
                    }
                }
            }
            // Adjustments apply only when a value was found. Text that yields nothing, such as an
            // empty string or just 层, returns 0.
            if (floor.HasValue)
            {
                // Mezzanine is added before the sign flip. For example, 地下二夹层 gives 2, then 2.5,
                // then -2.5.
                if (isMezz)
                {
                    floor = floor + 0.5;
                }
                if (under)
                {
                    floor = -floor;
                }
                codes.Append(floor.Value);
            }

            return floor ?? 0.0;
        }

        /// <summary>
        /// 中文数字转阿拉伯数
        /// </summary>
        /// <param name="cnStr"></param>
        /// <returns></returns>
        public int CnNum2ArabNum(string cnStr)
        {
            // Empty input counts as 0, and plain Arabic integers are returned as parsed without
            // touching the Chinese logic.
            if (string.IsNullOrEmpty(cnStr))
                return 0;

            if (Int32.TryParse(cnStr, out int arabNumber))
                return arabNumber;

            if (cnStr == "十")
                return 10;
            char[] arrNumCN = { '零', '一', '二', '三', '四', '五', '六', '七', '八', '九' };
            int index = 0;
          
            // The X十 form is built by joining the digit's array index with a 0. For example, 三十
            // gives index 3, text 30, value 30.
            Regex shibaiReg = new Regex(@"^[一二三四五六七八九]十$");
            var shibaiMatch = shibaiReg.Match(cnStr);
            if (shibaiMatch.Success)
            {
                index = Array.IndexOf(arrNumCN , cnStr[0]);
                return Convert.ToInt32(index.ToString() + "0");
            }
            // The 十X and X百零Y forms are handed to ConvertToArabic instead of the loop below. For
            // example, 一百零五 comes back as 105.
            Regex shibaiReg2 = new Regex(@"^十[一二三四五六七八九]$");
            var shibaiMatch2 = shibaiReg2.Match(cnStr);
            if (shibaiMatch2.Success)
            {
                return ConvertToArabic(cnStr);
            }
            Regex shibaiReg3 = new Regex(@"^[一二三四五六七八九]百零[一二三四五六七八九]$");
            var shibaiMatch3 = shibaiReg3.Match(cnStr);
            if (shibaiMatch3.Success)
            {
                return ConvertToArabic(cnStr);
            }
            //十、百、千单位
            string[] arrUnitCN = { "", "十", "百", "千" };
            int[] arrNum = { 1, 10, 100, 1000 };

            //定义数制单位
            string[] numUnit = { "", "万", "亿" };
            int[] nums = { 1, 10000, 100000000 };
            // The general loop removes 零 first. Digits collect in numT2, and each 十, 百 or 千 adds
            // numT2 times 10 to the power of the number of units seen so far. This writes the
            // digits in reverse order, which ReverseInt undoes at the end.
            cnStr = Regex.Replace(cnStr, @"[零]", "");
            int returnV = 0;//返回的阿拉伯数
            int numT = 0; //中文中2,3,4位的char下标
            int numT2 = 0;//1位的char下标
            foreach (char numC in cnStr)
            {
                int _num = Array.IndexOf(arrNumCN, numC);
                // 数字 0-9
                if (_num >= 0)
                {
                    //避免0出现在个位
                    if (!(_num == 0 && numT2 == 0))
                    {
                        numT2 = (numT2 * 10) + _num;
                    }

                    continue;
                }
                // 单位 十 百 千 上一个数*单位
                else if (Array.IndexOf(arrUnitCN, numC.ToString()) >= 0)
                {
                    if (numT2 != 0)
                    {
                        returnV += numT2 * arrNum[numT];
                        numT2 = 0;
                    }
                    numT++;
                }
                // 单位 万 亿 积数*number
                else if (Array.IndexOf(numUnit, numC.ToString()) >= 0)
                {
                    // 万 and 亿 first close the pending digits. They then reset the unit count and
                    // multiply the running total by 10000 or 100000000.
                    if (numT2 != 0)
                    {
                        returnV += numT2 * arrNum[numT];
                        numT2 = 0;
                    }
                    numT = 0;
                    returnV = returnV * nums[Array.IndexOf(numUnit, numC.ToString())];
                }
                else
                {
                    // Any other character, including an Arabic digit mixed with Chinese ones,
                    // raises ArgumentException.
                    throw new ArgumentException("Invalid Chinese number format.");
                }
            }
            // Take 二十三: 二 gives numT2 2, 十 adds 2 and sets numT to 1, 三 gives numT2 3, and this
            // step adds 30 for 32, which reverses to 23. Take 二百三十: it builds 32 and reverses to
            // 23. Because the text ends in 十, it is then multiplied by 10 for 230. A last
            // character that is not a unit gives factor 1.
            returnV += numT2 * arrNum[numT];
            //处理大于10的反转，以十、百、千结尾时补回反转丢掉的末尾的0
            returnV = ReverseInt(returnV) * arrNum[Math.Max(Array.IndexOf(arrUnitCN, cnStr.LastOrDefault().ToString()), 0)];
            return returnV;
        }
        /// <summary>
        /// 基本上把汉字转数字，但不能处理10-19这样的数
        /// </summary>
        /// <param name="chineseNumber"></param>
        /// <returns></returns>
        public int ChineseNumberToArabic(string chineseNumber)
        {

            // Each character is looked up on its own through tmpStr, which is cleared after every
            // hit.
            Dictionary<string, int> numbers = new Dictionary<string, int>
       {
           { "零", 0 },
           { "一", 1 },
           { "二", 2 },
           { "三", 3 },
           { "四", 4 },
           { "五", 5 },
           { "六", 6 },
           { "七", 7 },
           { "八", 8 },
           { "九", 9 },
           { "十", 10 },
           { "百", 100 },
           { "千", 1000 },
           { "万", 10000 },
           { "亿", 100000000 }
       };

            int result = 0;
            int temp = 0;
            string tmpStr = "";

            for (int i = 0; i < chineseNumber.Length; i++)
            {
                tmpStr = tmpStr + chineseNumber[i];
                if (numbers.ContainsKey(tmpStr))
                {
                    int currentValue = numbers[tmpStr];
                    // 万 and 亿 move temp times the unit into result and clear temp. Whatever
                    // remains in temp is added at the end.
                    if (currentValue >= 10000)
                    {
                        result += temp * currentValue;
                        temp = 0;
                    }
                    else
                    {
                        if (currentValue == 10)
                        {
                            if (i < chineseNumber.Length - 1)
                            {
                                var val = chineseNumber[i + 1];
                                if (val != '十')
                                {
                                    temp += currentValue;
                                    tmpStr = "";
                                    continue;
                                }
                            }
                        }
                        temp = temp * currentValue > 0 ? temp * currentValue + currentValue : currentValue;
                    }
                    tmpStr = "";
                }
            }

            result += temp;
            return result;
        }
        /// <summary>
        /// 以上2个算法的合并
        /// </summary>
        /// <param name="chineseNumber"></param>
        /// <returns></returns>
        public int ConvertToArabic(string chineseNumber)
        {
            Dictionary<string, int> digits = new Dictionary<string, int>
           {
               { "零", 0 },
               { "一", 1 },
               { "二", 2 },
               { "三", 3 },
               { "四", 4 },
               { "五", 5 },
               { "六", 6 },
               { "七", 7 },
               { "八", 8 },
               { "九", 9 }
           };
            Dictionary<string, int> units = new Dictionary<string, int>
           {
               { "十", 10 },
               { "百", 100 },
               { "千", 1000 },
               { "万", 10000 },
               { "亿", 100000000 }
           };

            // The text is rewritten into mostly Arabic digits before scanning. X百 becomes X00,
            // each remaining unit character becomes its digit string, and Chinese digits and 零 are
            // left in place. For example, 一百零五 becomes 100零五.
            chineseNumber = Regex.Replace(chineseNumber, "[一二三四五六七八九]百", d => digits[d.Value.Substring(0, 1)] + "00").Replace("十", "10").Replace("百", "0100").Replace("千", "001000")
                .Replace("万", "10000").Replace("亿", "100000000");

            int result = 0;
            int currentUnit = 1;
            int currentNumber = 0;
            bool lastWasZero = false;

            // The scan runs right to left. An Arabic digit adds digit times currentUnit, a power
            // of ten that grows with each digit. A Chinese digit sets currentNumber, and 零 sets
            // lastWasZero so the next Arabic digit to its left adds nothing. For 100零五: 五 sets 5,
            // 零 marks, the first 0 is skipped while the place still advances, then 0 and 1 add
            // 100, giving 105.
            for (int i = chineseNumber.Length - 1; i >= 0; i--)
            {
                char c = chineseNumber[i];
                if (Char.IsDigit(c))
                {
                    int digit = c - '0';
                    if (!lastWasZero)
                    {
                        currentNumber += digit * currentUnit;
                    }
                    currentUnit *= 10;
                    lastWasZero = false;
                }
                else
                {
                    string unit = "";
                    if (i < chineseNumber.Length - 1 && Char.IsDigit(chineseNumber[i + 1]))
                    {
                        unit = chineseNumber.Substring(i, 2);
                    }
                    else
                    {
                        unit = chineseNumber.Substring(i, 1);
                    }

                    if (units.ContainsKey(unit))
                    {
                        int value = units[unit];
                        if (value >= 10 && currentNumber == 0)
                        {
                            result += value;
                        }
                        else
                        {
                            result += currentNumber * value;
                        }
                        currentNumber = 0;
                        currentUnit = 1;

                        if (value >= 10000)
                        {
                            lastWasZero = false;
                        }
                    }
                    else if (digits.ContainsKey(unit))
                    {
                        int value = digits[unit];
                        if (value == 0)
                        {
                            lastWasZero = true;
                        }
                        else
                        {
                            currentNumber = value;
                            lastWasZero = false;
                        }
                    }
                }
            }

            result += currentNumber;
            return result;
        }
        /// <summary>
        /// 用空格隔开的中文字符转数字
        /// </summary>
        /// <param name="chineseNumber"></param>
        /// <returns></returns>
        public int ConvertChineseToArabic(string chineseNumber)
        {
            Dictionary<string, int> digits = new Dictionary<string, int>
           {
               { "零", 0 },
               { "一", 1 },
               { "二", 2 },
               { "两", 2 },
               { "三", 3 },
               { "四", 4 },
               { "五", 5 },
               { "六", 6 },
               { "七", 7 },
               { "八", 8 },
               { "九", 9 },
               { "十", 10 },
               { "百", 100 },
               { "千", 1000 },
               { "万", 10000 },
               { "亿", 100000000 }
           };
            // Input is split on single spaces into tokens read from the right. Each token found in
            // the table adds its value times unit into temp, except that 10, 100, 1000 or 10000
            // met while unit is 1 and temp is already positive is simply added to temp. Tokens not
            // in the table, such as an empty one from a doubled space, are skipped.
            string[] array = chineseNumber.Split(new char[]{' '});
            long result = 0;
            long temp = 0;
            long unit = 1;
            for (int i = array.Length - 1; i >= 0; i--)
            {
                string c = array[i];
                if (digits.ContainsKey(c))
                {
                    int digit = digits[c];
                    if (unit == 1 && temp > 0 && (digit == 10 || digit == 100 || digit == 1000 || digit == 10000))
                    {
                        temp += digit;
                    }
                    else
                    {
                        temp = digit * unit + temp;
                        unit = 1;
                    }
                }
                else if (c == "十")
                {
                    unit *= 10;
                }
                else if (c == "百")
                {
                    unit *= 100;
                }
                else if (c == "千")
                {
                    unit *= 1000;
                }
                else if (c == "万")
                {
                    unit *= 10000;
                }
                else if (c == "亿")
                {
                    unit *= 100000000;
                }
            }
            result += temp;
            // Convert.ToInt32 throws OverflowException when the long total exceeds int.MaxValue.
            return Convert.ToInt32(result);
        }
        /// <summary>
        /// 单个中文转数字
        /// </summary>
        /// <param name="chineseNumber"></param>
        /// <returns></returns>
        public int ChineseToArabic(string chineseNumber)
        {
            //0-9中文简称
            Dictionary<string, int> c = new Dictionary<string, int>
           {
               { "零", 0 },
               { "一", 1 },
               { "二", 2 },
               { "三", 3 },
               { "四", 4 },
               { "五", 5 },
               { "六", 6 },
               { "七", 7 },
               { "八", 8 },
               { "九", 9 }
           };
            //10-1亿的单位中文简称
            Dictionary<string, long> unit = new Dictionary<string, long>
           {
               { "十", 10 },
               { "百", 100 },
               { "千", 1000 },
               { "万", 10000 },
               { "亿", 100000000 }
           };
            // Blank input throws here, unlike CnNum2ArabNum, which returns 0.
            if (string.IsNullOrWhiteSpace(chineseNumber))
            {
                throw new ArgumentException("输入不能为空");
            }

            long num = 0L;
            long temp = 0L;
            string text = chineseNumber;
            // A digit replaces temp and a unit multiplies it. Once temp reaches 10000 it is moved
            // into num. For example, 五万 gives 5, then 50000, which is moved into num and returned.
            for (int i = 0; i < text.Length; i++)
            {
                char c2 = text[i];
                if (c.ContainsKey(c2.ToString()))
                {
                    temp = c[c2.ToString()];
                    continue;
                }

                if (unit.ContainsKey(c2.ToString()))
                {
                    temp *= unit[c2.ToString()];
                    if (temp >= unit["万"] && temp < unit["亿"])
                    {
                        num += temp;
                        temp = 0L;
                    }
                }
                else
                {
                    // A character outside both tables throws ArgumentException naming that
                    // character.
                    throw new ArgumentException($"无法识别的字符: '{c2}'");
                }

                if (temp >= unit["亿"])
                {
                    num += temp;
                    temp = 0L;
                }
            }

            // Convert.ToInt32 throws OverflowException when num plus temp exceeds int.MaxValue.
            return Convert.ToInt32(num + temp);
        }
        /// <summary>
        /// 反转数字。处理个位数大于10的情况，例如 十一  十二
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public int ReverseInt(int number)
        {
            // Reverses the decimal text, so trailing zeros vanish and 320 gives 23. A negative
            // number reverses to text ending in a sign, which Int32.TryParse with default styles
            // rejects. A reversed value above int.MaxValue also fails to parse. Both cases return
            // 0.
            char[] array = number.ToString().ToCharArray();
            Array.Reverse(array);
            if (Int32.TryParse(new string(array), out var res))
            {
                return res;
            }
            return 0;
        }

        /// <summary>
        /// 根据文件名获取层号和层名，并通过_或-(横线)进行分割
        /// 例如文件名为：
        /// 一层
        /// 1层
        /// 1-4层
        /// 1~4层
        /// 一~四层
        /// 3,4层，5,6层
        /// 3、4层，5、6层
        /// 三层_四层
        /// 屋顶层
        /// 一层use
        /// 一层输油管道布置图
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public (List<int> ,List<string> )  GetFloor(string str)
        {
            // Finds the floor phrase the same way as GetFloorByFileName, but outside any try
            // block, so a null input throws here instead of yielding an empty result.
            int x = -1;
            int lastX = -1;
            Match m = Regex.Match(str, "首层|屋顶层|地下|负|设备层|基础层");
            x = m.Success ? str.IndexOf(m.Value) : -1;
            m = Regex.Match(str, "[一二三四五六七八九十123456789,;~、；，～]*层");
            if (x == -1)
            {
                x = m.Success ? str.IndexOf(m.Value) : -1;
            }
            else
            {
                int tempX = m.Success ? str.IndexOf(m.Value) : -1;
                if (tempX != -1 && tempX < x)
                {
                    x = tempX;
                }
            }

            // Without any 层 the phrase is empty. When 层 is present the numeral pattern matches at
            // or before it, so x is set and the substring cannot start past the last 层.
            lastX = str.LastIndexOf("层");
            str = lastX == -1 ? "" : str.Substring(x, lastX - x + 1);
            List<int> codes = new List<int>();
            List<string> names = new List<string>();
            // Local helper that keeps codes ascending and names aligned by index. It inserts
            // before the first code that is equal or larger, so duplicates are kept. For example,
            // inserting 2 into 1,3 gives 1,2,3, with the name placed at the same index.
            void AddResToResList(int code, string name)
            {
                var index = codes.Count;
                for (int i = 0; i < codes.Count; i++)
                {

                    if (code == codes[i])
                    {
                        index = i;
                        break;
                    }
                    else if (code < codes[i])
                    {
                        index = i;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                codes.Insert(index, code);
                names.Insert(index, name);
            }
            try
            {
                //用逗号、分号、顿号进行分割
                string[] floors = str.Split(new char[] {',',';','、','；', '，' }, StringSplitOptions.RemoveEmptyEntries);
                string[] floorssimple = new string[] { };
                // Pieces without a tilde are split again on 层, so 三层_四层 yields 三 and _四. Pieces
                // with a tilde stay whole for range handling. Union drops repeated pieces.
                foreach (string f in floors)
                {
                    string[] aa = new string[] { f };
                    //当出现~时，不再使用层字符进行切分
                    if(f.IndexOf('~') == -1 && f.IndexOf('～') == -1 )
                    {
                        aa = f.Split(new char[] { '层' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    floorssimple = floorssimple.Union(aa).ToArray();
                }

                // More than one piece, or any tilde, takes the list path. Otherwise the whole
                // phrase is read as one floor.
                if (floorssimple.Length > 1 || (str.IndexOf('~') != -1 || str.IndexOf('～') != -1))
                {
                    foreach (string f in floorssimple)
                    {
                        //处理区间楼层
                        if (f.IndexOf('~') != -1 || f.IndexOf('～') != -1)
                        {
                            // In the start part only the text after the last underscore and after
                            // the last hyphen is kept, and only the first two parts of the split
                            // are used. For example, 1~3层 gives start 1 and end 3层, so codes 1, 2
                            // and 3 are named 一层, 二层 and 三层. A start above the end adds nothing.
                            var fArray = f.IndexOf('~') != -1 ? f.Split(new char[] { '~' }) : f.Split(new char[] { '～' });
                            string firstString = fArray[0];
                            while (firstString.IndexOf('_') != -1)
                            {
                                firstString = firstString.Substring(firstString.IndexOf('_') + 1);
                            }
                            while (firstString.IndexOf('-') != -1)
                            {
                                firstString = firstString.Substring(firstString.IndexOf('-') + 1);
                            }
                            var lastString = fArray[1];
                            int firstInt = Convert.ToInt32(FloorNameToNum(firstString));
                            int lastInt = Convert.ToInt32(FloorNameToNum(lastString));
                            if (firstInt <= lastInt)
                            {

                                // End names come from the original text, converted to Chinese when
                                // it is Arabic. Floors in between are named from their number.
                                var fName = ArabNum2CnNum(firstString.Replace("层", "")) + "层";
                                AddResToResList(firstInt, fName);
                                for (var floor = firstInt + 1; floor < lastInt; floor++)
                                {
                                    AddResToResList(floor, ArabNum2CnNum(floor.ToString()) + "层");
                                }
                                fName = ArabNum2CnNum(lastString.Replace("层", "")) + "层";
                                AddResToResList(lastInt, fName);
                            }
                        }
                        else
                        {
                            // A plain piece gets 层 appended if it lacks it and is resolved by a
                            // recursive call, whose codes are renamed from their numbers. For
                            // example, _四 becomes _四层, recurses to code 4 and is named 四层.
                            string temp = f;
                            if (f[f.Length - 1] != '层')
                            {
                                temp = temp + "层";
                            }
                            foreach (var item in GetFloor(temp).Item1)
                            {
                                var fName = ArabNum2CnNum(item.ToString().Replace("层", "")) + "层";
                                AddResToResList(item, fName);
                            }
                        }
                    }
                }
                else
                {
                    // For a single floor, text up to the last underscore and the last hyphen is
                    // dropped. A non-zero code then uses the remaining text as its name, with 层
                    // added if it is missing.
                    while (str.IndexOf('_') != -1)
                    {
                        str = str.Substring(str.IndexOf('_') + 1);
                    }
                    while (str.IndexOf('-') != -1)
                    {
                        str = str.Substring(str.IndexOf('-') + 1);
                    }
                    // Converting the nullable double goes through Convert.ToInt32, which rounds
                    // halves to the even integer, so a mezzanine value of 2.5 becomes code 2.
                    var code = Convert.ToInt32(FloorNameToNum(str));
                    var name = "";
                    if (x > -1 && lastX > -1)
                    {
                        name = str.Substring(0, str.LastIndexOf("层") + 1);
                    }
                    if (code == 300)
                    {
                        name = "屋顶层";
                    }
                    if (code == -300)
                    {
                        name = "基础层";
                    }
                    if (code != 0)
                    {
                        name = str;
                    }
                    if (!string.IsNullOrEmpty(name) && name.IndexOf("层") == -1)
                    {
                        name = name + "层";
                    }
                    AddResToResList(code, name);
                }

                // Entries with code 0, or with a name of one character or less such as a bare 层,
                // are dropped. Outside the catch path no code 0 is returned, and a phrase with no
                // floor gives two empty lists.
                var keep = codes.Select((c, i) => c != 0 && names[i].Length > 1).ToList();
                codes = codes.Where((c, i) => keep[i]).ToList();
                names = names.Where((n, i) => keep[i]).ToList();
            }
            catch (Exception ex)
            {
                // On failure the result is one code 0 with an empty name, which callers can tell
                // apart from the two empty lists of the no-floor case. The message goes to
                // standard error.
                Console.Error.WriteLine("楼层名提取失败：" + ex.Message);
                codes = new List<int>() { 0 };
                names = new List<string>() { ""};
            }
            return (codes, names);

        }
        /// <summary>
        /// 阿拉伯数字转換成中文数字
        /// </summary>
        public string ArabNum2CnNum(string num)
        {
            // Text that is not digits with an optional decimal part, such as 三 or -1, is returned
            // unchanged, so GetFloor can pass Chinese names through. An empty string or all zeros
            // comes back empty.
            if (!Regex.IsMatch(num, @"^\d*(\.\d*)?$"))
            {
                return num;
            }
            string[] arrCnNum = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
            string[] arrUnitCN = { "", "十", "百", "千", "万", "亿", "点", "" };
            string[] numParts = Regex.Replace(num, @"(^0*)", "").Split('.');
            string strResult = "";
            int current = 0;
            // Digits are read from the right while current counts the place. A non-zero digit is
            // written as its numeral plus the 十, 百 or 千 chosen by current mod 4, and a zero digit
            // writes nothing.
            for (int i = numParts[0].Length - 1; i >= 0; i--)
            {
                switch (current)
                {
                    case 0:
                        strResult = arrUnitCN[7] + strResult; break;
                    // On entering the 万 group, 万 is written unless that group's four digits are
                    // all zero. The regex checks this by matching four zeros followed by exactly
                    // the digits already read.
                    case 4:
                        if (!Regex.IsMatch(numParts[0], @"0{4}\d{" + (numParts[0].Length - i - 1).ToString() + @"}$"))
                        {
                            strResult = arrUnitCN[4] + strResult;
                        }
                        break;
                    // At the ninth place 亿 is written and current restarts at 0, so later groups
                    // reuse the same place units.
                    case 8:
                        strResult = arrUnitCN[5] + strResult;
                        arrUnitCN[7] = arrUnitCN[5];
                        current = 0;
                        break;
                }
                //重点逻辑，自定义零的个数
                if (current % 4 == 2 && numParts[0][i + 2] != '0' && numParts[0][i + 1] == '0')
                {
                    // In the hundreds place of a group, a zero tens digit followed by a non-zero
                    // ones digit needs a 零. For example, with 105, 五 is written, the 0 writes
                    // nothing, then 零 and 一百 are prepended for 一百零五.
                    strResult = arrCnNum[0] + strResult;
                }
                if (numParts[0][i] != '0')
                {
                    strResult = arrCnNum[numParts[0][i] - '0'] + arrUnitCN[current % 4] + strResult;
                }
                current++;
            }
            if (numParts.Length > 1) //加小数        
            {
                // The decimal part is read digit by digit after 点, so 2.5 gives 二点五.
                strResult += arrUnitCN[6];
                for (int i = 0; i < numParts[1].Length; i++)
                {
                    strResult += arrCnNum[numParts[1][i] - '0'];
                }
            }
            //开头为“一十”，去掉“一”
            if (strResult.Length > 1 && strResult.Substring(0, 2) == "一十")
            {
                // Numbers from 10 to 19 would read 一十 plus a digit, so the leading 一 is dropped
                // and 12 gives 十二.
                strResult = strResult.Substring(1);
            }
            return strResult;
        }
    }
}
