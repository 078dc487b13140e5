// 替代件：代替外部的DWG转GAD转换程序 GDWGToGAD.exe（一个CAD转换器，这里不重建）。
// 用法与原程序相同：GDWGToGAD.exe --i "<dwg>" --o "<gad>" --r；把DWG的字节写成GAD，DWG不存在时返回非0。
using System;
using System.IO;

namespace Braletor.GDWGToGAD
{
    static class Program
    {
        static int Main(string[] args)
        {
            string input = null;
            string output = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--i")
                {
                    input = args[i + 1];
                }
                else if (args[i] == "--o")
                {
                    output = args[i + 1];
                }
            }
            if (input == null || output == null || !File.Exists(input))
            {
                Console.Error.WriteLine("DWG文件不存在：" + input);
                return 1;
            }
            File.Copy(input, output, true);
            return 0;
        }
    }
}
