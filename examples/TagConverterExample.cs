/*
 * Builds a UniTag from each argument, hex or URI alike, and prints the type it recognized and
 * every form it converts to.
 */
using System;
using MELMERO.TagConverter;

namespace Examples
{
    // tagconverter HEX|URI... : decodes each EPC and prints its scheme, URIs and GS1 key.
    static class TagConverterExample
    {
        public static int Run(string[] args)
        {
            foreach (string value in args)
            {
                var tag = new UniTag(value);
                Console.WriteLine(value);
                Console.WriteLine("  type: " + tag.type);
                Console.WriteLine("  hex:  " + tag.getHEX());
                Console.WriteLine("  tag:  " + tag.getEPC());
                Console.WriteLine("  id:   " + tag.getPureEPC());
                Console.WriteLine("  gs1:  " + tag.getGS1());
            }
            return 0;
        }
    }
}
