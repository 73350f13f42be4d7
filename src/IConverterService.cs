using System;

namespace Talvodor.Converter
{
    /// <summary>
    /// Interface to the main service. Describes the methods for performing remote PDF and TIFF conversion.
    /// Use the factory class <see cref="ConverterFactory"/> to obtain an instance of this interface.
    /// </summary>
    public interface IConverterService
    {
        /// <summary>
        /// Creates and initializes an IJob object for output to either a PDF or TIFF document.
        /// </summary>
        /// <returns>An instantiated and initialized IJob object, ready for conversion.</returns>
        IJob CreateJob();

        /// <summary>
        /// Creates and initializes an IJob object for output to either a PDF or TIFF document.
        /// </summary>
        /// <param name="licenseKey">A valid license key to be used for unlimited job creation on port configured without license token.</param>
        /// <returns>An instantiated and initialized IJob object, ready for conversion.</returns>
        IJob CreateJob(string licenseKey);

        /// <summary>
        /// Converts an office or other document file to a PDF or TIFF file. This method takes the full pathname of the office document
        /// and has it converted by the conversion server. The output file is created
        /// at the location determined by the parameter ResultPdfPath, and its full pathname is returned.
        ///
        /// The various options are transmitted collectively as a string and take the form of
        /// "Name=Value;Name2=Value2;...".
        /// <para>
        /// Examples of option list used when calling this method:
        /// 
        /// Example for an email message
        /// "iEMailSuppressBcc=true;iEMailOverrideRenderCharset=US-ASCII;iEMailHeaders=From To Subject Cc Date;iEMailIndentHeaderText=0;iEMailOverrideHeaderFont=Arial;iEMailOverrideHeaderFontSize=20"
        /// 
        /// Example for a simple spreadsheet
        /// "XLSPrintRangesOnly=false;XLSFitToPages=true;"
        /// </para>
        /// </summary>
        /// <param name="OfficeDocumentPath">Full pathname of the file containing the source document.</param>
        /// <param name="Options">A semicolon separated list of options.</param>
        /// <param name="Params">Additional parameters for the conversion.</param>
        /// <param name="ResultPdfPath">The full pathname of the PDF or TIFF file generated in the conversion process.</param>
        /// <returns>The full pathname of the generated file.</returns>
        string ProcessConversion(string OfficeDocumentPath, string Options, Parameter[] Params, string ResultPdfPath);

        /// <summary>
        /// Returns a string like ".txt;.doc" listing al the known file extensions for files that can be converted to PDF.
        /// </summary>
        /// <returns></returns>
        string GetKnownFileExtensions();

        /// <summary>
        /// Returns the last error that occurred.
        /// </summary>
        /// <returns></returns>
        ErrorInfo GetLastError();
    }
}
