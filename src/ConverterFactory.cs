using System;

namespace Talvodor.Converter
{
    /// <summary>
    /// Creates objects reflecting the remote server interface.
    /// </summary>
    public class ConverterFactory
    {
        /// <summary>
        /// Returns an instance of the service interface, i.e. an object reflecting the PDF Converter service interface.
        /// PDF Converter service interface makes all methods available that can be used to convert
        /// office and other documents to PDF. 
        /// </summary>
        /// <param name="ServicePoint">Specifies the location of the remoting service.</param>
        /// <returns>A proxy object as instance of the interface <see cref="IConverterService"/>. Throws an exception if the service 
        /// is not available at the given service point.</returns>
        /// 
        /// Usage example:
        /// 
        /// using Talvodor.Converter;
        /// 
        /// IConverterService converter = ConverterFactory.GetInstance("tcp://127.0.0.1:7981/O2PService");
        /// converter.ProcessConversion("c:\\announcement.doc", "WordFixedFormat=false;WordUpdateTOC=true", null, "c:\\announcement.pdf");
        public static IConverterService GetInstance(string ServicePoint)
        {
            System.Configuration.AppSettingsReader Reader = new System.Configuration.AppSettingsReader();

            try
            {
                bool bSecure = false;

                try
                {
                    // Only the exact value "true" enables the secure channel. A missing key leaves
                    // it false.
                    bSecure = "true".Equals(Reader.GetValue("secure", typeof(System.String)));
                }
                catch
                {
                }

                if (ServicePoint == null)
                {
                    try
                    {
                        // Lookup order is the argument, then the "ServicePoint" setting, then
                        // "ServiceHost" and "ServicePort", which default to localhost and 7981.
                        ServicePoint = (string)Reader.GetValue("ServicePoint", typeof(System.String));
                    }
                    catch
                    {
                        string host = "localhost";
                        uint port = 7981;
                        try
                        {
                            host = Reader.GetValue("ServiceHost", typeof(System.String)) as string;
                        }
                        catch
                        {
                        }
                        try
                        {
                            // A missing or unparsable port keeps 7981.
                            port = uint.Parse(Reader.GetValue("ServicePort", typeof(System.String)) as string);
                        }
                        catch
                        {
                        }
                        ServicePoint = "tcp://" + host + ":" + port.ToString() + "/O2PService";
                    }
                }

                if (!ServicePoint.Contains(":"))
                {
                    ServicePoint = "tcp://" + ServicePoint + ":7981/O2PService";
                }

                // Only the first call registers a secure client channel. Once a "tcp" channel
                // exists, its settings stay in effect, and registering another under that name
                // would fail.
                if (bSecure && System.Runtime.Remoting.Channels.ChannelServices.GetChannel("tcp") == null)
                {
                    System.Collections.Hashtable channelProps = new System.Collections.Hashtable();

                    channelProps["impersonationLevel"] = "Identify";
                    channelProps["authenticationPolicy"] = "AuthPolicy, Policy";
                    channelProps["tokenImpersonationLevel"] = "impersonation";
                    channelProps["secure"] = "true";
                    System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(
                        new System.Runtime.Remoting.Channels.Tcp.TcpClientChannel(channelProps, null), false);

                }

                // No connection is made here. An unreachable service first shows up when a method
                // is called on the proxy.
                return (IConverterService)System.Activator.GetObject(typeof(IConverterService), ServicePoint);
            }
            catch (Exception e)
            {
                throw (e);
            }
        }

    }
}
