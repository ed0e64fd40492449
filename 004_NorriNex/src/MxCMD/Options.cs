/*
 * Defines the command-line switches that the CommandLine parser fills from the arguments. Every
 * switch except import and verbose becomes one command string for the remote side. Import copies a
 * file locally, and verbose makes logging print and pause.
 */
using CommandLine;
using System.Text;

namespace MxCMD
{
    class Options
    {
        [Option('i', "import", HelpText = "Import file to Mx Parts Dir --import <filename>")]
        //Import File to MxParts Dir
        public string InputFile { get; set; }

        [Option('l', "load", HelpText = "Load BMP From Mx Parts Dir --load <filename>")]
        public string LoadFile { get; set; }

        [Option('o', "open", HelpText = "Open a part file --open <Part Name>")]
        public string LoadPartFile { get; set; }

        [Option('t', "tell", HelpText = "Send message to logging In M3 --tell <Text to write>")]
        public string TellMessage { get; set; }
        [Option('m', "message", HelpText = "Display Message in M3 --message <Text to write>")]
        public string UserMessage { get; set; }
        /// <summary>
        /// This is a flag: it is true when the switch is present and takes no value.
        /// </summary>
        [Option('r', "run", HelpText = "Run currently loaded program")]
        public bool RunProgram { get; set; }

        [Option('v', "verbose", HelpText = "Print details during execution.")]
        public bool Verbose { get; set; }

        /// <summary>
        /// Returns only a title line ending in a newline, with no list of switches.
        /// </summary>
        public string GetUsage()
        {
            var usage = new StringBuilder();
            usage.AppendLine("Mx Command Line Utility");

            return usage.ToString();
        }
    
    }

}
