// A plain stand-in for the conversion server's service, which can't be had here.
// It converts plain text only; options and parameters are accepted and not applied.
using System;
using System.IO;

namespace Talvodor.Converter
{
    /// <summary>
    /// The stand-in's implementation of <see cref="IConverterService"/>, living as long as the server.
    /// </summary>
    public class ConverterService : MarshalByRefObject, IConverterService
    {
        /// <summary>
        /// The file extensions that the stand-in converts.
        /// </summary>
        public const string KnownFileExtensions = ".txt;.csv";

        private ErrorInfo lastError;

        /// <summary>
        /// Keeps the singleton alive as long as the server.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Returns a new job.
        /// </summary>
        public IJob CreateJob()
        {
            return new Job();
        }

        /// <summary>
        /// The licence check: the stand-in has no licence server, so every key is refused.
        /// </summary>
        public IJob CreateJob(string licenseKey)
        {
            lastError = new ErrorInfo(5, "The licence key was refused: no licence server can be reached.");
            return null;
        }

        /// <summary>
        /// Converts one document through a job and returns the full path of the result, or null on failure.
        /// </summary>
        public string ProcessConversion(string OfficeDocumentPath, string Options, Parameter[] Params, string ResultPdfPath)
        {
            Job job = new Job();
            job.CreateOutput(ResultPdfPath);
            if (!job.AppendDoc(OfficeDocumentPath, Options) || job.FinishConversion() != 0)
            {
                lastError = job.GetLastError();
                return null;
            }
            return Path.GetFullPath(ResultPdfPath);
        }

        /// <summary>
        /// Returns the extensions that the stand-in converts.
        /// </summary>
        public string GetKnownFileExtensions()
        {
            return KnownFileExtensions;
        }

        /// <summary>
        /// Returns the last error that occurred.
        /// </summary>
        public ErrorInfo GetLastError()
        {
            return lastError;
        }
    }
}
