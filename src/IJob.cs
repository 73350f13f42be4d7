using System;

namespace Talvodor.Converter
{
    /// <summary>
    /// This interface describes the way how to control single jobs. This way, several jobs - usually running
    /// in parallel threads - can be controlled simultneously. It makes it possible to generate a PDF file from
    /// several source documents, or to generate a TIFF file containing mulitple pages from several 
    /// source documents.
    /// Each individual job must be instantiated through a CreateJob call. See <see cref="IConverterService"/>.
    /// </summary>
    public interface IJob
    {
        /// <summary>
        /// Allows to specify the output format of the created PDF.
        /// See the description of method ProcessConversion in <see cref="IConverterService.ProcessConversion(String, String, Parameter[], String)"/> how
        /// the parameter <paramref name="Options"/> must be formatted.
        /// </summary>
        /// <param name="Options">A string accoding to the description for ProcessConversion in <see cref="IConverterService"/>.</param>
        /// <returns>true if the method call succeeded, otherwise false.</returns>
        bool SetOptions(String Options);

        /// <summary>
        /// Specifies a path for the output file to be created.
        /// </summary>
        /// <param name="Filename">The path to be used for the output file.</param>
        /// <returns>True if the method call succeeded, otherwise false.</returns>
        bool CreateOutput(String Filename);

        /// <summary>
        /// Allows to set Metadata for the document to be created (to be called prior to the first call of AppendDoc).
        /// </summary>
        /// <param name="XmpMetadata">The metadata to be assigned to the document to be generated.</param>
        /// <returns>True if the method call succeeded, otherwise false.</returns>
        bool SetDocMetadata(byte[] XmpMetadata);

        /// <summary>
        /// Appends the content of the given document to the output document that is currently being generated.
        /// </summary>
        /// <param name="OfficeDocumentPath">Full pathname of the document that shall be appended to the output.</param>
        /// <param name="Options">Conversion options as described in ProcessConversion.</param>
        /// <returns>True if the method call succeeded, otherwise false.</returns>
        bool AppendDoc(String OfficeDocumentPath, String Options);

        /// <summary>
        /// Appends the content of the given document to the output document that is currently being generated.
        /// </summary>
        /// <param name="DocumentBytes">Document that is to be appended to the output.</param>
        /// <param name="Options">Conversion options as described in ProcessConversion.</param>
        /// <returns>True if the method call succeeded, otherwise false.</returns>
        bool AppendDoc(byte[] DocumentBytes, String Options);

        /// <summary>
        /// Appends the content of the given document to the output document that is currently being generated.
        /// </summary>
        /// <param name="DocumentBytes">Document that is to be appended to the output.</param>
        /// <param name="Options">Conversion options as described in ProcessConversion.</param>
        /// <param name="Params">Parameters to be considered for the conversion.</param>
        /// <returns>True if the method call succeeded, otherwise false.</returns>
        bool AppendDoc(byte[] DocumentBytes, String Options, Parameter[] Params);

        /// <summary>
        /// This method finishes a conversion that has been started with CreateOutput and once or more with AppendDoc. The resulting PDF can be retrieved using RetrieveOutput.
        /// </summary>
        /// <returns>The result of finishing the conversion.</returns>
        int FinishConversion();

        /// <summary>
        /// This method returns the generated PDF document after a conversion has been finished correctly. This method may only be called after FinishConversion has finished 
        /// </summary>
        /// <returns>The document as binary data.</returns>
        byte[] RetrieveOutput();

        /// <summary>
        /// This method retrieves metadata that may have been extracted while the content of files was appended. 
        /// </summary>
        /// <returns>Metadata in the form they can be passed to SetDocMetadata.</returns>
        byte[] RetrieveMeta();

        /// <summary>
        /// Stops a document conversion and releases all internal buffers.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Returns the error that occurred with the last call, if the call returned false.
        /// </summary>
        /// <returns>Details of the last error.</returns>
        ErrorInfo GetLastError();


        /// <summary>
        /// Terminates a single conversion - this frees all necessary resources in the converter. 
        /// </summary>
        void Terminate();

    }
}
