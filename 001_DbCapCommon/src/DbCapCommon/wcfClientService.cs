/*
 * Opens a WCF channel over net.tcp, HTTP or HTTPS and keeps it for later calls. Each Connect
 * method builds the address from the server name, the port and the fixed Alias path, and creates
 * an IWCFClient channel. It stores the channel both in the ref parameters and in the Session and
 * FileTransfer fields, then calls wcfGetVersion and returns the result in version. That call is
 * the first round trip, so an unreachable server fails inside the Connect method. Only the net.tcp
 * path can open a separate file-transfer channel; otherwise both fields hold the same object.
 * Close shuts the channels down and clears the fields.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DbCapRemote;
using System.Net;

namespace DbCapCommon
{
    public class wcfClientService
    {
        /// <summary>
        /// The last path segment of every endpoint address, placed after the host and port.
        /// </summary>
        private const string Alias = "DbCaptureWCF";

        /// <summary>
        /// Typed as object because the file-transfer field may hold an IWCFFileTransfer channel
        /// rather than an IWCFClient. Close casts both fields to ICommunicationObject, which
        /// channels made by ChannelFactory implement.
        /// </summary>
        private object m_session;
        private object m_filetransfer;

        public object Session
        {
            get
            {
                return m_session;
            }

            set
            {
                m_session = value;
            }
        }

        public object FileTransfer
        {
            get
            {
                return m_filetransfer;
            }

            set
            {
                m_filetransfer = value;
            }
        }

        /// <summary>
        /// Reads the WSHttpBinding named wsHttpBindingConfiguration from the application
        /// configuration; a missing entry throws and ends up in the catch. One channel serves both
        /// sessions. On failure both ref parameters are set to null, and strerrmsg holds the
        /// formatted exception.
        /// </summary>
        public bool ConnectWcfHttp(string serverName, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            try
            {
                Uri baseAddress = new Uri("http://" + serverName + ":" + port + "/" + Alias);
                WSHttpBinding binding = new WSHttpBinding("wsHttpBindingConfiguration");

                EndpointAddress objep = new EndpointAddress(baseAddress);
                ChannelFactory<IWCFClient> objchnnelfactory1 = new ChannelFactory<IWCFClient>(binding, objep);
                objsession = objchnnelfactory1.CreateChannel();

                objfilesession = objsession;

                m_session = objsession;
                m_filetransfer = objfilesession;

                //check if wcf client needs upgrade
                version = ((IWCFClient)m_session).wcfGetVersion();

                return true;
            }
            catch (Exception e)
            {
                strerrmsg = Globals.FormattedErrorMessage(e);

                objsession = null;
                objfilesession = null;

                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as ConnectWcfHttp but uses the custom binding named
        /// customHttpsBindingConfiguration, after first registering a certificate check.
        /// </summary>
        public bool ConnectWcfHttps(string serverName, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            try
            {
                // ServerCertificateValidationCallback is process-wide, so this handler also takes
                // part in validating the process's other HTTPS connections.
                ServicePointManager.ServerCertificateValidationCallback += IgnoreCertificateErrorHandler;

                Uri baseAddress = new Uri("https://" + serverName + ":" + port + "/" + Alias);
                CustomBinding customBinding = new CustomBinding("customHttpsBindingConfiguration");

                EndpointAddress objep = new EndpointAddress(baseAddress);
                ChannelFactory<IWCFClient> objchnnelfactory1 = new ChannelFactory<IWCFClient>(customBinding, objep);
                objsession = objchnnelfactory1.CreateChannel();

                objfilesession = objsession;

                m_session = objsession;
                m_filetransfer = objfilesession;

                //check if wcf client needs upgrade
                version = ((IWCFClient)m_session).wcfGetVersion();

                return true;
            }
            catch (Exception e)
            {
                strerrmsg = Globals.FormattedErrorMessage(e);

                objsession = null;
                objfilesession = null;

                return false;
            }
        }

        /// <summary>
        /// Accepts the server certificate only when the platform reported no policy errors. A name
        /// mismatch, a chain error or a missing certificate rejects it.
        /// </summary>
        public static bool IgnoreCertificateErrorHandler
            (object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// The channel bindings come from the endpoint configurations named DbCaptureLib.WCFClient
        /// and DbCaptureLib.WCFFileTransfer. The UseSeparateChannel registry value, read as text
        /// with a default of 0, decides whether file transfers share the main channel. Any other
        /// value opens an IWCFFileTransfer channel on the next port: port 8000 puts the file
        /// channel on 8001.
        /// </summary>
        public bool ConnectWcf(string servername, ref object objsession, ref object objfilesession, int port, ref int version, ref string strerrmsg)
        {
            string uristr = Alias;

            string strep = "net.tcp://" + servername + ":" + port.ToString() + "/" + uristr;
            string strfileep = "net.tcp://" + servername + ":" + (port + 1).ToString() + "/" + uristr;
            try
            {
                EndpointAddress objep = new EndpointAddress(new Uri(strep));
                ChannelFactory<IWCFClient> objchnnelfactory1 = new ChannelFactory<IWCFClient>("DbCaptureLib.WCFClient", objep);
                objsession = objchnnelfactory1.CreateChannel();

                string usetwochannel = V1Registry.RegEdit.GetSetting(@"HKEY_LOCAL_MACHINE\SOFTWARE\Version One\DbCapture\Settings", "UseSeparateChannel", "0");
                // Exact text comparison: only "0" shares the channel, and 1, yes or any other text
                // selects a separate channel.
                if (usetwochannel == "0")
                {
                    objfilesession = objsession;
                }
                else
                {
                    EndpointAddress objfileep = new EndpointAddress(new Uri(strfileep));
                    ChannelFactory<IWCFFileTransfer> objchnnelfactory2 = new ChannelFactory<IWCFFileTransfer>("DbCaptureLib.WCFFileTransfer", objfileep);
                    objfilesession = objchnnelfactory2.CreateChannel();
                }
                m_session = objsession;
                m_filetransfer = objfilesession;

                //check if wcf client needs upgrade
                version = ((IWCFClient)m_session).wcfGetVersion();

                return true;
            }
            catch (Exception e)
            {
                strerrmsg = Globals.FormattedErrorMessage(e);
                objsession = null;
                objfilesession = null;

                return false;
            }
        }

        /// <summary>
        /// Faulted channels are skipped because calling Close on a faulted channel throws; clearing
        /// the fields drops them. In single-channel mode both fields reference one channel, so the
        /// same object is checked twice.
        /// </summary>
        public void Close()
        {
            if (m_session != null && ((ICommunicationObject)m_session).State != CommunicationState.Faulted)
                ((ICommunicationObject)m_session).Close();

            if (m_filetransfer != null && ((ICommunicationObject)m_filetransfer).State != CommunicationState.Faulted)
                ((ICommunicationObject)m_filetransfer).Close();

            m_session = null;
            m_filetransfer = null;
        }

        /// <summary>
        /// Builds the net.tcp binding in code instead of from configuration: no security, buffered
        /// transfer, messages of up to 100,000,000 bytes and MaxConnections of 100. Returns the
        /// channel, or null with strerrmsg set. It neither stores the channel nor calls
        /// wcfGetVersion, so a bad address shows up only on the caller's first service call.
        /// </summary>
        private static object ConnectWcfx(string servername, int port, ref string strerrmsg)
        {
            string uristr = Alias;

            string strep = "net.tcp://" + servername + ":" + port.ToString() + "/" + uristr;
            object objsession = null;
            try
            {
                EndpointAddress objep = new EndpointAddress(new Uri(strep));

                //setup the channel 
                NetTcpBinding binding = new NetTcpBinding();
                binding.Security.Mode = SecurityMode.None;
                binding.TransferMode = TransferMode.Buffered;
                binding.MaxReceivedMessageSize = 100000000;
                binding.MaxConnections = 100;

                ChannelFactory<IWCFClient> objchnnelfactory1 = new ChannelFactory<IWCFClient>(binding, objep);
                objsession = objchnnelfactory1.CreateChannel();

                return objsession;
            }
            catch (Exception e)
            {
                strerrmsg = Globals.FormattedErrorMessage(e);
                return null;
            }
        }
    }
}
