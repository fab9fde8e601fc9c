/*
 * Picks an example by the first argument and hands it the remaining arguments; the example's
 * return value becomes the process exit code.
 */
using System;
using System.Linq;

namespace Examples
{
    // One short example per library, picked by the first argument (see README).
    static class Program
    {
        static int Main(string[] args)
        {
            // The command name is dropped, so each example reads its own arguments from index 0.
            string[] rest = args.Skip(1).ToArray();
            // With no arguments FirstOrDefault gives null, which reaches the default branch: usage
            // is printed and the exit code is 1.
            switch (args.FirstOrDefault())
            {
                case "tagconverter": return TagConverterExample.Run(rest);
                case "tcp": return TcpExample.Run(rest);
                case "solnonor": return SolnoNorExample.Run(rest);
                case "exchange": return ExchangeExample.Run(rest);
                case "json": return JsonExample.Run(rest);
                case "dbexchange": return DatabaseExamples.SaveExchange(rest);
                case "csv": return DatabaseExamples.ImportAndOutput(rest);
                case "reader": return ReaderExample.Run(rest);
                case "publish": return PublishExample.Run(rest);
                case "bho": return BhoExample.Run(rest);
                default:
                    Console.WriteLine("usage: Examples.exe tagconverter|tcp|solnonor|exchange|json|dbexchange|csv|reader|publish|bho ...");
                    return 1;
            }
        }
    }
}
