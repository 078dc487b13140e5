/*
 * Table-driven checks of FileNameORC's floor parsing: Chinese or Arabic numerals, ranges with ~
 * and lists with 、 or a comma expand to codes, 地下 makes a code negative, 夹层 adds .5, and
 * FloorNameToNum gives the first floor of a range or list.
 */
using Braletor.XadConvert;
using Xunit;

namespace Braletor.XadForms.Tests
{
    public class FileNameORCTests
    {
        private readonly FileNameORC orc = new FileNameORC();

        [Theory]
        [InlineData("一~三层", new[] { "1", "2", "3" })]
        [InlineData("1、2、5层", new[] { "1", "2", "5" })]
        [InlineData("6,8层", new[] { "6", "8" })]
        [InlineData("地下二层", new[] { "-2" })]
        [InlineData("一层夹层", new[] { "1.5" })]
        [InlineData("屋顶层", new[] { "300" })]
        [InlineData("三百零五层", new[] { "305" })]
        [InlineData("一百二十层", new[] { "120" })]
        public void CodesByFloor(string floor, string[] codes)
        {
            Assert.Equal(codes, orc.GetCodesByFloor(floor));
        }

        [Theory]
        [InlineData("建施-一层平面图", 1, "一层")]
        [InlineData("建施一层平面图", 1, "一层")]
        [InlineData("建施-屋顶层", 300, "屋顶层")]
        public void FloorOfPrefixedFileName(string fileName, int code, string name)
        {
            var floor = orc.GetFloor(fileName);
            // GetFloor returns a pair, Item1 the numeric codes and Item2 the matched floor names;
            // the major prefix may be followed by a hyphen or not.
            Assert.Equal(new[] { code }, floor.Item1);
            Assert.Equal(new[] { name }, floor.Item2);
        }

        [Fact]
        public void FloorWithoutNumberHasNoCodeAndNoName()
        {
            // A floor word without a number yields two empty collections.
            var floor = orc.GetFloor("地下夹层");
            Assert.Empty(floor.Item1);
            Assert.Empty(floor.Item2);
        }

        [Theory]
        [InlineData("一~三层", 1)]
        [InlineData("三,四层", 3)]
        [InlineData("6,8层", 6)]
        public void FloorNameOfRangeOrListIsItsFirstFloor(string floor, double code)
        {
            // Example: "一~三层" expands to 1, 2, 3 and gives 1; "6,8层" gives 6.
            Assert.Equal(code, orc.FloorNameToNum(floor));
        }
    }
}
