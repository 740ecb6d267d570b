/*
 * Starts a local Java streaming server as a child process and hands back an RTMP address for it.
 * GetRtmp stops any earlier run, reads settings from an XML file beside the assembly, and starts a
 * worker thread (StartDelayServer) that runs "java -version" and then launches the jar. The output
 * handlers record the server's first stdout line and its stderr lines in fields, and GetRtmp
 * busy-waits on those fields until it has a port or an error. The process fields are static, so
 * every instance shares them, and Close kills both processes.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Xml;
using System.Net;
using System.Net.Sockets;

namespace BriviRa.Quamelix.AddIn
{
    public class OAuthLocalStreaming : BriviRa.Quamelix.AddinFramework.OAuth
    {
        /// <summary>
        /// Set by proc_OutputDataReceived when the first stdout line arrives; GetRtmp clears it
        /// before each start and polls it.
        /// </summary>
        private bool startStreamResult = false;
        /// <summary>
        /// The server's first stdout line, which is either a port number or an error keyword.
        /// </summary>
        private string startStreamResultString = null;
        /// <summary>
        /// Last stderr line or the launch failure text; while no stdout line has arrived, a
        /// non-null value makes GetRtmp throw.
        /// </summary>
        private string startStreamErrorString = null;
        private string startStreamFileName = null;
        private string startStreamArgs = null;
        private string startStreamShareLink = null;
        private static Process startStreamProcess = null;
        private static Process versionCheckProc = null;
        private Thread startStreamThread = null;
        /// <summary>
        /// Zero means no port has been parsed yet.
        /// </summary>
        private int startStreamPort = 0;

        /// <summary>
        /// Reports failure as false instead of throwing, but it still performs a full start, so the
        /// server stays running when this succeeds.
        /// </summary>
        public override bool CheckRtmp()
        {
            bool value;
            try
            {
                string url, key;
                value = GetRtmp(out url, out key);
            }
            catch
            {
                value = false;
            }
            return value;
        }

        public override bool GetRtmp(out string rtmpUrl, out string streamName)
        {
            bool isBusy = startStreamProcess != null;
            
            startStreamResult = false;//Signal to thread we don't want to wait anymore
            Close();//Kill the process (if it exists) to allow a fresh instantiation
            if (startStreamThread != null) startStreamThread.Join();//Wait for thread
            startStreamErrorString = null;//An error of the previous start must not end this one
            startStreamPort = 0;//Nor may its port: the wait below ends only on this start's port

            while (isBusy && startStreamProcess != null) //We were busy when we entered and aren't now, so wait for that to begin
            {
                //Wait
            }

			// Settings are re-read on every start; GetConfigData fills in defaults for anything
			// missing.
			GetConfigData();

			startStreamResult = false;
            
            startStreamThread = new Thread(StartDelayServer);
            startStreamThread.Start();
			
            // Ends only when a stdout line has come in and it parsed to a non-zero port; for
            // example, the line "8080" sets startStreamPort to 8080 and the loop exits.
            while (!startStreamResult || startStreamPort == 0)
            {
                if (startStreamResult)
                {
                    // TryParse writes straight into startStreamPort and leaves it at 0 when
                    // parsing fails, so a keyword such as "error" leads to the throw below.
                    Boolean couldParse = Int32.TryParse(startStreamResultString, out startStreamPort);
                    if (!couldParse)
                    {
                        Close();
                        string msg = "";
                        if (startStreamResultString == "permission")
                            msg = "Unable to load Local Streaming plugin server";//Jar loaded but permission denied on creation of serversocket
                        else if (startStreamResultString == "error")
                            msg = "Unable to find valid port for Local Streaming plugin server";//Jar loaded but IOException on creation of serversocket (e.g. socket in use)
                        else if (startStreamResultString == "invalidargs")
                            msg = "Invalid parameters supplied to Local Streaming plugin server";//Jar loaded but din't recognise parameters
                        else
                            msg = startStreamResultString == "" ? "Unknown Error" : startStreamResultString;//Unknown error
                        throw new BriviRa.Quamelix.AddinFramework.ShowMessageException(msg);
                    }
                }
                else if (startStreamErrorString != null && !startStreamResult)
                {
                    // Lower-cased so the prefix match ignores case.
                    string lowerError = startStreamErrorString.ToLower();
                    if (lowerError.StartsWith("unable to access jarfile")) //Java process couldn't find jar file
                        startStreamErrorString = "Unable to access Local Streaming plugin server";//Server jar not found
                    else if (lowerError.StartsWith("the system cannot find the file specified")) //Java process couldn't find Java
                    {
                        startStreamErrorString = "Please ensure that Java Runtime Environment (minimum version 1.5) is installed. Get Java installer now?";
                        //Windows process couldn't find executable java.exe
                        Thread threadJava = new Thread(TryInstallJava);
                        threadJava.SetApartmentState(ApartmentState.STA);
                        threadJava.Start();
                        throw new BriviRa.Quamelix.AddinFramework.HandledException(startStreamErrorString);
                    }
                    Close();
                    throw new BriviRa.Quamelix.AddinFramework.ShowMessageException(startStreamErrorString);//Throw error - we don't want another attempt
                }
            }
            
            rtmpUrl = string.Format("rtmp://{0}:{1}/app", LocalIPAddress, startStreamPort);
            streamName = "stream";
            // The configured share link receives the stream name as {0} and the RTMP URL as {1}.
            ShareLink = string.Format(startStreamShareLink, streamName, rtmpUrl);
            return true;
        }

        /// <summary>
        /// Connecting a UDP socket sends no packet; it only makes the OS choose the local interface
        /// that routes to that host, and that interface's address is returned. If anything throws,
        /// loopback is used; if LocalEndPoint is null, null is returned.
        /// </summary>
        public string LocalIPAddress {
           get
				{
					string localIP = null;
					try
					{
							using (UdpClient socket = new UdpClient("streamapp.example", 1))
							{
								IPEndPoint endPoint = (IPEndPoint)socket.Client.LocalEndPoint;
								if (endPoint!=null) localIP = endPoint.Address.ToString();
							}
					}
					catch
					{
						//Set to loopback address to try and resolve this
						localIP = "127.0.0.1";
					}
					return localIP;
				}
		}

		private void GetConfigData()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try 
			{
                // For "C:\app\Plugin.dll" this gives "C:\app\Plugin.config.xml".
                string configXmlPath = Path.ChangeExtension(Assembly.GetAssembly(GetType()).Location, ".config.xml");
				xmlDoc.Load(configXmlPath);            
				// A missing node throws NullReferenceException, which is swallowed, so the
				// settings read before it keep their values and the later ones fall to the
				// defaults.
				startStreamShareLink = xmlDoc.SelectSingleNode("/config/sharelink").InnerText;
				startStreamFileName = xmlDoc.SelectSingleNode("/config/filename").InnerText;
				startStreamArgs = xmlDoc.SelectSingleNode("/config/args").InnerText;
			}
			catch
			{
				//Ignore errors
			}
			finally
			{
				// Fields are not reset between calls, so a value read on an earlier start is kept
				// rather than replaced by the default.
				if (startStreamShareLink == null) startStreamShareLink = "http://demo.streamvendor.example/VHJavaMediaSDK3/view.html?id={0}&url={1}&buffer=1&forceObjectEncoding=0";
				if (startStreamFileName == null) startStreamFileName = "miniserver.jar";
				if (startStreamArgs == null) startStreamArgs = "";
			}
		}
		
        private void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Only the first non-null line counts; later lines are ignored until GetRtmp clears
            // the flag.
            if (e.Data != null && !startStreamResult)
            {
                startStreamResultString = e.Data;
                startStreamResult = true;
            }
        }

        private void proc_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Each line overwrites the previous one, so the last stderr line wins.
            if (e.Data != null) startStreamErrorString = e.Data;
        }

        private void proc_ErrorVersionDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null) System.Diagnostics.Debug.WriteLine(string.Format("LocalStreaming version check error:{0}", e.Data));
        }

        private void proc_OutputVersionDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null) System.Diagnostics.Debug.WriteLine(string.Format("LocalStreaming version check output:{0}", e.Data));
        }
		
        /// <summary>
        /// The version output goes only to debug output and never affects whether the server
        /// starts.
        /// </summary>
        private void StartJavaVersionCheck()
        {
            ProcessStartInfo startInfoVersion = new ProcessStartInfo();
            startInfoVersion.FileName = "java";
            startInfoVersion.Arguments = "-version";
            
            startInfoVersion.RedirectStandardOutput = true;
            startInfoVersion.RedirectStandardError = true;
            startInfoVersion.UseShellExecute = false;
            startInfoVersion.CreateNoWindow = true;
            
            versionCheckProc = new Process();
            versionCheckProc.StartInfo = startInfoVersion;
            versionCheckProc.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorVersionDataReceived);
            versionCheckProc.OutputDataReceived += new DataReceivedEventHandler(proc_OutputVersionDataReceived);
            versionCheckProc.EnableRaisingEvents = true;
            string versionError = "";
            try
            {
                versionCheckProc.Start();
            }
            catch (Win32Exception win32ex)
            {
                versionError = string.IsNullOrEmpty(win32ex.Message) ? "error" : win32ex.Message;
            }
            // Async reading is started only if the process launched; on an unstarted process it
            // would throw.
            if (string.IsNullOrEmpty(versionError))
            {
                versionCheckProc.BeginOutputReadLine();
                versionCheckProc.BeginErrorReadLine();
            }
        }
		
        /// <summary>
        /// Runs on the worker thread that GetRtmp creates, and signals back only through the shared
        /// fields.
        /// </summary>
        private void StartDelayServer()
        {
            StartJavaVersionCheck();
			
            // Cleared before launch so the stderr handler and the catch below are the only sources
            // of a failure.
            startStreamErrorString = null;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "java";
            // For example, "-jar "miniserver.jar" server 1234 " when the process id is 1234 and no
            // extra args are set; the working directory makes a relative jar name resolve under
            // the application folder.
            startInfo.Arguments = "-jar \"" + startStreamFileName + "\" server " + Process.GetCurrentProcess().Id + " " + startStreamArgs;
            startInfo.WorkingDirectory = Application.StartupPath;
            
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;

            startStreamProcess = new Process();
            startStreamProcess.StartInfo = startInfo;
            startStreamProcess.ErrorDataReceived += new DataReceivedEventHandler(proc_ErrorDataReceived);
            startStreamProcess.OutputDataReceived += new DataReceivedEventHandler(proc_OutputDataReceived);
            startStreamProcess.Exited += new EventHandler(this.proc_Exited);
            // Needed for the Exited event to fire.
            startStreamProcess.EnableRaisingEvents = true;

            try
            {
                startStreamProcess.Start();
            }
            catch (Win32Exception win32ex)
            {
                // The OS's wording of "file not found" differs between platforms, so a missing
                // java is told by its error code and reported in the wording GetRtmp matches.
                startStreamErrorString = win32ex.NativeErrorCode == 2 ? "The system cannot find the file specified" : win32ex.Message;
                // Clears the reference to this thread so that a later GetRtmp skips the Join.
                startStreamThread = null;
            }
            if (string.IsNullOrEmpty(startStreamErrorString)) {
                startStreamProcess.BeginOutputReadLine();
                startStreamProcess.BeginErrorReadLine();
            }
        }

        /// <summary>
        /// Runs when the server exits; it waits for the launcher thread to finish and then clears
        /// it.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {
            if (startStreamThread != null)
            {
                startStreamThread.Join();
                startStreamThread = null;
            }
        }

        /// <summary>
        /// Kill failures, for example a process that exited in the meantime, are ignored; the
        /// fields are nulled so that the next GetRtmp launches new processes, and because they are
        /// static this affects every instance.
        /// </summary>
        private void Close()
        {
            if (versionCheckProc != null) 
            {
                try
                {
                    if (!versionCheckProc.HasExited) versionCheckProc.Kill();
                } 
                catch { }
                versionCheckProc = null;
            }
            if (startStreamProcess != null)
            {
                try
                {
                    if (!startStreamProcess.HasExited) startStreamProcess.Kill();
                }
                catch {}
                startStreamProcess = null;
            }
        }
		
		/// <summary>
		/// Application.Run starts a message loop on this thread and blocks it until the form
		/// closes.
		/// </summary>
		private void TryInstallJava()
		{
			LocalStreaming.JavaInstallForm form = new LocalStreaming.JavaInstallForm();
			form.Activate();
			form.Show();
			Application.Run(form);
		}
	}
}
