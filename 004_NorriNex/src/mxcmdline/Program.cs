/*
 * Command-line entry point that parses the switches, connects to the M3 remoting server,
 * optionally copies an import file into the parts folder, and then sends one text command per
 * supplied switch. Main picks the exit code: -2 for no arguments, -1 for a parse failure, -3 if
 * connection setup throws, and 0 otherwise. The parsed options are kept in a static field so that
 * Log can read the verbose flag.
 */
using CommandLine;
using NorriNex;
using System;
using System.Collections.Generic;
using System.IO;

namespace mxcmdline
{
    class Program
    {


        private static MxCMD.Options opts;
        private static string FilePathDir = "C:/Users/Public/Documents/GarroZo/Parts/";
        private static List<string> SendQueue = new List<string>();
        private static Communicator Communicator { get; set; }
        /// <summary>
        /// Log prints only in verbose mode and then waits for a keypress, so a verbose run pauses
        /// after every line. Before the options are stored, it prints nothing.
        /// </summary>
        private static void Log(string s)
        {
            if (opts == null)
                return;

            if(opts.Verbose)
            {
                Console.WriteLine(s);
                Console.ReadKey();
            }
        }

        private static int ProcessOptions(MxCMD.Options o)
        {
            opts = o;
            // If the connection setup throws, nothing else runs, including the file import, and
            // the exit code is -3.
            try
            {
                
                    Communicator = new Communicator();
                    Communicator.Connect("ZalrorelChannel");
                    // Send catches its own errors and returns text, so an absent server does not
                    // reach the catch below. Its reply is ignored.
                    Communicator.Send("connect MxCMD");
              

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return -3;
            }
             
            
            
            if (!string.IsNullOrEmpty(o.InputFile))
            {
                try
                {
                    // Only the file name is kept, so C:/tmp/a.bmp becomes the Parts folder path
                    // plus a.bmp.
                    var target = Path.Combine(FilePathDir, Path.GetFileName(o.InputFile)); 

                    if (!File.Exists(o.InputFile))
                        throw new FileNotFoundException();

                    if (!System.IO.Directory.Exists(FilePathDir))
                        throw new System.IO.DirectoryNotFoundException();

                    // Passing true overwrites a file of the same name already in the folder.
                    File.Copy(o.InputFile, target, true);

                }
                catch (FileNotFoundException fileNotFoundEx)
                {
                    Console.WriteLine("Source File Could Not Be Found" + fileNotFoundEx.Message);
                }
                catch (DirectoryNotFoundException dirNotFoundEx)
                {
                    Console.WriteLine("Destination Could Not Be Found" + dirNotFoundEx.Message);
                }
                catch (Exception ex)
                {
                    // Other copy errors are printed; verbose mode adds the details.
                    Console.WriteLine("File Could Not Be Copied" + ex.Message);
                    Log(ex.ToString());
                    Log(ex.StackTrace);
                }

            }

            
            // Commands always go out in this order: open, message, tell, load, run, whatever order
            // the switches had. Each reply is discarded.
            if (o.LoadPartFile != null)
            {
                Communicator.Send("openProgram " + o.LoadPartFile);
                Log("\n\n Call openProgram");
            }
            if (o.UserMessage != null)
            {
                Communicator.Send("message " + o.UserMessage);
                Log("\n\n Call message");
            }
            if (o.TellMessage != null)
            {
                Communicator.Send("tell " + o.TellMessage);
                Log("\n\n Call tell");
            }
            if (o.LoadFile != null)
            {

                Communicator.Send("load " + o.LoadFile);
                Log("\n\n Call load");
            }
            if (o.RunProgram)
            {

                Communicator.Send("runProgram");
                Log("\n\n Call runProgram");
            }
            return 0;
        }

        static int Main(string[] args)
        {

            if (args.Length == 0)
            {
                // opts is still null at this point, so this prints nothing.
                Log("NoArgs");
                return -2;
            }
            
            var result = Parser.Default.ParseArguments<MxCMD.Options>(args);



            // Worked or failed?
            if (result.Tag == ParserResultType.NotParsed)
            {
                return -1;
            }

            // The Tag is not NotParsed here, so the cast to Parsed holds.
            return ProcessOptions(((Parsed<MxCMD.Options>)result).Value);
        }

    }   

   

}
