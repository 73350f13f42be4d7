// A plain stand-in for the conversion server, which can't be had here: it serves
// ConverterService over .NET Remoting TCP and renders plain text into PDF pages.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace Talvodor.Converter
{
    /// <summary>
    /// Starts the stand-in: <c>ConverterServer.exe [port]</c>, the port defaulting to 7981.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Serves the well-known singleton O2PService on the port until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7981;
            ChannelServices.RegisterChannel(new TcpChannel(port), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ConverterService), "O2PService", WellKnownObjectMode.Singleton);
            Console.WriteLine("tcp://localhost:" + port + "/O2PService");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
