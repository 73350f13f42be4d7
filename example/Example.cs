using System;
using System.IO;

namespace Talvodor.Converter
{
    /// <summary>
    /// Converts documents into one PDF through the service: <c>Example.exe output.pdf document...</c>
    /// </summary>
    public static class Example
    {
        /// <summary>
        /// Converts one document with ProcessConversion, several through a job; exits with 1 on an error.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Example.exe <output.pdf> <document>...");
                return 1;
            }
            for (int i = 0; i < args.Length; i++)
            {
                // The service wants full pathnames: it does not share this program's working directory.
                args[i] = Path.GetFullPath(args[i]);
            }
            IConverterService converter = ConverterFactory.GetInstance(null);
            Console.WriteLine("Known file extensions: " + converter.GetKnownFileExtensions());

            string result = null;
            ErrorInfo error;
            if (args.Length == 2)
            {
                result = converter.ProcessConversion(args[1], "", null, args[0]);
                error = converter.GetLastError();
            }
            else
            {
                IJob job = converter.CreateJob();
                bool ok = job.CreateOutput(args[0]);
                for (int i = 1; ok && i < args.Length; i++)
                {
                    ok = job.AppendDoc(args[i], "");
                }
                if (ok && job.FinishConversion() == 0)
                {
                    result = args[0];
                }
                error = job.GetLastError();
                job.Terminate();
            }

            if (result == null)
            {
                Console.Error.WriteLine("Error " + error.ErrorCode + ": " + error.ErrorText);
                return 1;
            }
            Console.WriteLine(result);
            return 0;
        }
    }
}
