using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using Xunit;

namespace Talvodor.Converter.Tests
{
    /// <summary>
    /// Starts the conversion server's stand-in as its own process for all tests, and ends it after.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly Process server;

        /// <summary>
        /// Starts the stand-in on the port of App.config and waits until it serves.
        /// </summary>
        public ServerFixture()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "ConverterServer.exe " + ConfigurationManager.AppSettings["ServicePort"]);
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.RedirectStandardOutput = true;
            start.UseShellExecute = false;
            server = Process.Start(start);
            server.StandardOutput.ReadLine();
        }

        /// <summary>
        /// Ends the stand-in.
        /// </summary>
        public void Dispose()
        {
            server.Kill();
        }
    }

    /// <summary>
    /// The jobs of the library, run through ConverterFactory and the remote proxies.
    /// </summary>
    public class ConverterTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly IConverterService service = ConverterFactory.GetInstance(null);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ConnectsThroughConfigUrlOrHostName()
        {
            Assert.Equal(".txt;.csv", service.GetKnownFileExtensions());
            Assert.Equal(".txt;.csv", ConverterFactory.GetInstance("tcp://localhost:7989/O2PService").GetKnownFileExtensions());
            Assert.Equal("tcp://otherhost:7981/O2PService", RemotingServices.GetObjectUri((MarshalByRefObject)ConverterFactory.GetInstance("otherhost")));
        }

        [Fact]
        public void ProcessConversionWritesPdfAtResultPath()
        {
            string result = Path.Combine(folder, "out.pdf");
            Assert.Equal(result, service.ProcessConversion(WriteFile("a.txt", "Hello (PDF)"), "", null, result));
            string pdf = File.ReadAllText(result, Encoding.GetEncoding("ISO-8859-1"));
            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.Contains("(Hello \\(PDF\\)) Tj", pdf);
        }

        [Fact]
        public void ProcessConversionFailureIsTheServiceLastError()
        {
            string missing = Path.Combine(folder, "missing.txt");
            Assert.Null(service.ProcessConversion(missing, "", null, Path.Combine(folder, "out.pdf")));
            Assert.Equal(1u, service.GetLastError().ErrorCode);
            Assert.Contains(missing, service.GetLastError().ErrorText);
            Assert.Null(service.ProcessConversion(WriteFile("letter.doc", "x"), "", null, Path.Combine(folder, "out.pdf")));
            Assert.Equal(2u, service.GetLastError().ErrorCode);
        }

        [Fact]
        public void JobMakesOnePdfWithMetadataUntilTerminated()
        {
            byte[] xmp = Encoding.UTF8.GetBytes("<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"/>");
            string result = Path.Combine(folder, "job.pdf");
            IJob job = service.CreateJob();
            Assert.True(job.SetOptions("PDFA=true"));
            Assert.True(job.SetDocMetadata(xmp));
            Assert.True(job.CreateOutput(result));
            Assert.True(job.AppendDoc(WriteFile("long.txt", new string('x', 60).Replace("x", "line\n")), ""));
            Assert.True(job.AppendDoc(Encoding.UTF8.GetBytes("second"), ""));
            Assert.True(job.AppendDoc(Encoding.UTF8.GetBytes("third"), "", new[] { new Parameter { Name = "n", Value = new byte[1] } }));
            Assert.Equal(0, job.FinishConversion());

            byte[] output = job.RetrieveOutput();
            Assert.Equal(File.ReadAllBytes(result), output);
            string pdf = Encoding.UTF8.GetString(output);
            Assert.Contains("/Count 4 ", pdf);
            Assert.Contains("(second) Tj", pdf);
            Assert.Contains("(third) Tj", pdf);
            Assert.Contains("/Subtype /XML /Length " + xmp.Length + " >>\nstream\n" + Encoding.UTF8.GetString(xmp), pdf);
            Assert.Equal(xmp, job.RetrieveMeta());

            job.Terminate();
            Assert.Throws<RemotingException>(() => job.RetrieveOutput());
        }

        [Fact]
        public void JobFailuresAreItsLastErrorAndCancelDropsAll()
        {
            IJob job = service.CreateJob();
            Assert.NotEqual(0, job.FinishConversion());
            Assert.Equal(3u, job.GetLastError().ErrorCode);
            Assert.False(job.AppendDoc(Path.Combine(folder, "missing.txt"), ""));
            Assert.Equal(1u, job.GetLastError().ErrorCode);

            Assert.True(job.AppendDoc(Encoding.UTF8.GetBytes("dropped"), ""));
            Assert.Equal(0, job.FinishConversion());
            job.Cancel();
            Assert.Null(job.RetrieveOutput());
            Assert.NotEqual(0, job.FinishConversion());
        }

        [Fact]
        public void LicenceKeyIsRefused()
        {
            Assert.Null(service.CreateJob("any key"));
            Assert.Equal(5u, service.GetLastError().ErrorCode);
        }
    }
}
