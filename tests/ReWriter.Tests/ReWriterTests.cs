/*
 * Runs the ReWriter command-line program in-process. It checks that the program replaces every
 * occurrence of one text with another in a file, and that it prints its own messages for bad
 * arguments.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ReWriter.Tests
{
    public class ReWriterTests
    {
        // runs the program's own Main the way the command line does and returns what it prints
        private static string Run(params string[] args)
        {
            // Main is found by loading the ReWriter assembly by name and searching both public and
            // non-public static methods.
            var main = Assembly.Load("ReWriter").GetType("ReWriter.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            // The console is restored in finally, so a Main that throws does not leave later
            // output captured.
            try { main.Invoke(null, new object[] { args }); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        [Fact]
        public void ReplacesEveryOccurrenceInTheFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "host=OLD;backup=OLD;");
            string printed = Run("OLD", "127.0.0.1\"", file);
            // a trailing quote of the new text is dropped
            Assert.Equal("host=127.0.0.1;backup=127.0.0.1;", File.ReadAllText(file));
            Assert.Contains("Success!", printed);
            File.Delete(file);
        }

        [Fact]
        public void WrongArgumentsGiveItsOwnMessages()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "same");
            // Equal old and new texts print a message naming both and leave the file unchanged;
            // two arguments print nothing at all.
            Assert.Contains("old_str=new_str=x", Run("x", "x", file));
            Assert.Equal("same", File.ReadAllText(file));
            Assert.Equal("", Run("a", "b"));
            File.Delete(file);
            Assert.Contains("Error!", Run("a", "b", file));
        }
    }
}
