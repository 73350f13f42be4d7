// A plain stand-in for a job of the conversion server, which can't be had here.
// It writes plain text into hand-written PDF 1.4 pages; options and parameters are accepted and not applied.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Text;

namespace Talvodor.Converter
{
    /// <summary>
    /// The stand-in's implementation of <see cref="IJob"/>: one PDF made of the appended documents.
    /// </summary>
    public class Job : MarshalByRefObject, IJob
    {
        private const int LinesPerPage = 50;

        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        private readonly List<string> documents = new List<string>();
        private string outputPath;
        private byte[] metadata;
        private byte[] output;
        private ErrorInfo lastError;

        /// <summary>
        /// Accepts the options without applying them.
        /// </summary>
        public bool SetOptions(String Options)
        {
            return true;
        }

        /// <summary>
        /// Keeps the path that FinishConversion writes the PDF to.
        /// </summary>
        public bool CreateOutput(String Filename)
        {
            outputPath = Filename;
            return true;
        }

        /// <summary>
        /// Keeps the XMP metadata that the PDF carries.
        /// </summary>
        public bool SetDocMetadata(byte[] XmpMetadata)
        {
            metadata = XmpMetadata;
            return true;
        }

        /// <summary>
        /// Appends the text of a file whose extension is a known one.
        /// </summary>
        public bool AppendDoc(String OfficeDocumentPath, String Options)
        {
            if (!File.Exists(OfficeDocumentPath))
            {
                return Fail(1, "The document was not found: " + OfficeDocumentPath);
            }
            string extension = Path.GetExtension(OfficeDocumentPath).ToLowerInvariant();
            if (Array.IndexOf(ConverterService.KnownFileExtensions.Split(';'), extension) < 0)
            {
                return Fail(2, "The file type is unknown: " + OfficeDocumentPath);
            }
            documents.Add(File.ReadAllText(OfficeDocumentPath));
            return true;
        }

        /// <summary>
        /// Appends the bytes read as UTF-8 text.
        /// </summary>
        public bool AppendDoc(byte[] DocumentBytes, String Options)
        {
            documents.Add(Encoding.UTF8.GetString(DocumentBytes));
            return true;
        }

        /// <summary>
        /// Appends the bytes read as UTF-8 text; the parameters are not applied.
        /// </summary>
        public bool AppendDoc(byte[] DocumentBytes, String Options, Parameter[] Params)
        {
            return AppendDoc(DocumentBytes, Options);
        }

        /// <summary>
        /// Builds the PDF and writes it to the output path, if one was given; returns 0, or 1 on failure.
        /// </summary>
        public int FinishConversion()
        {
            if (documents.Count == 0)
            {
                Fail(3, "No document was appended.");
                return 1;
            }
            output = BuildPdf();
            try
            {
                if (outputPath != null)
                {
                    File.WriteAllBytes(outputPath, output);
                }
            }
            catch (Exception e)
            {
                Fail(4, "The output could not be written: " + e.Message);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the PDF built by FinishConversion.
        /// </summary>
        public byte[] RetrieveOutput()
        {
            return output;
        }

        /// <summary>
        /// Returns the metadata that the output carries.
        /// </summary>
        public byte[] RetrieveMeta()
        {
            return metadata;
        }

        /// <summary>
        /// Drops all that was appended and produced.
        /// </summary>
        public void Cancel()
        {
            documents.Clear();
            output = null;
        }

        /// <summary>
        /// Returns the last error that occurred.
        /// </summary>
        public ErrorInfo GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// Disconnects the job, so that its proxy can't be used after.
        /// </summary>
        public void Terminate()
        {
            RemotingServices.Disconnect(this);
        }

        private bool Fail(uint code, string text)
        {
            lastError = new ErrorInfo(code, text);
            return false;
        }

        private byte[] BuildPdf()
        {
            List<string> pages = new List<string>();
            foreach (string document in documents)
            {
                string[] lines = document.Replace("\r", "").TrimEnd('\n').Split('\n');
                for (int first = 0; first < lines.Length; first += LinesPerPage)
                {
                    StringBuilder content = new StringBuilder("BT /F1 11 Tf 14 TL 50 800 Td\n");
                    for (int i = first; i < Math.Min(first + LinesPerPage, lines.Length); i++)
                    {
                        content.Append('(').Append(lines[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                    }
                    pages.Add(content.Append("ET").ToString());
                }
            }

            List<string> objects = new List<string>();
            string kids = "";
            for (int i = 0; i < pages.Count; i++)
            {
                kids += (4 + 2 * i) + " 0 R ";
            }
            string meta = metadata == null ? "" : "/Metadata " + (4 + 2 * pages.Count) + " 0 R ";
            objects.Add("<< /Type /Catalog /Pages 2 0 R " + meta + ">>");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add(StreamObject("", Latin1.GetBytes(pages[i])));
            }
            if (metadata != null)
            {
                objects.Add(StreamObject("/Type /Metadata /Subtype /XML ", metadata));
            }

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("0000000000 65535 f \n");
            for (int i = 0; i < objects.Count; i++)
            {
                xref.Append(pdf.Length.ToString("D10")).Append(" 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int start = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append('\n').Append(xref);
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(start).Append("\n%%EOF\n");
            return Latin1.GetBytes(pdf.ToString());
        }

        private static string StreamObject(string entries, byte[] data)
        {
            return "<< " + entries + "/Length " + data.Length + " >>\nstream\n" + Latin1.GetString(data) + "\nendstream";
        }
    }
}
