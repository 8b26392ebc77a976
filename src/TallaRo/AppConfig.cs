/*
 * Holds settings from a Config.xml file as public string fields. ReadInfo fills them by streaming
 * the file with XmlTextReader and copying attributes of known elements into fields by position.
 * ReadConfig and LoadConfiguration load the same file into an XmlDocument with external resolution
 * turned off. LoadConfiguration looks up PumpConfig children named Pump plus a number, then
 * PumpMode/settings. A field stays null until ReadInfo meets its element, and a later call
 * overwrites only the fields whose elements it finds.
 */
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace TallaRo
{
    public class AppConfig
    {
        #region cac bien trong file cfg
        /// <summary>
        /// Each of these fields is set by ReadInfo from one attribute of one element, picked by its
        /// position in the element and not by its attribute name.
        /// </summary>
        public string strUri;
        public string strSrvname;
        public string strPwd;
        public string strUid;
        public string strUserName;
        public string strPassword;
        public string strSecretKey;
        public string strHaveTcpLogPermit;
        public string strHaveHttpLogPermit;
        public string strPostTimeOut;
        public string strTimePerSend;


        /// <summary>
        /// Together with strSrvname, strPwd and strUid, this comes from the four DataInfo
        /// attributes. In the file they must be in the order server, password, user id, database.
        /// </summary>
        public string strDbName;
        public string strProgramMode;
        public string strApiPumpSaleLog;
        public string strApiPumpTotalLog;
        public string strApiTankLog;
        public string strApiToken;
        public string strGaldevioIp;
        public string strGaldevioPort;
        public string strAuthKey;
        public string strFileTextUpdate;
        public string strFileDownloadUpdate;
        public string strUrlFileUpdate;
        public string strFileDownloadPerSend;
        /// <summary>
        /// This is optional. It is set only when GaldevioInfo has a fourth attribute, so otherwise
        /// it keeps any earlier value, or null.
        /// </summary>
        public string strTypeLoadConfig;
        public string strServerDirUrlInit;
        public string strModeUse;

        #endregion
        public AppConfig()
        {

        }

        /// <summary>
        /// path is a folder, and the file name is joined with a backslash, so "C:\App" gives
        /// "C:\App\Config.xml". When the file is absent the method returns without touching
        /// anything.
        /// </summary>
        public void ReadConfig(string path)
        {
            if (File.Exists(path + @"\Config.xml"))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading cannot fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(path + @"\Config.xml");
            }
        }
        /// <summary>
        /// The relative name is resolved against the process's current directory, not against the
        /// folder passed to ReadConfig or ReadInfo. A missing file makes this a no-op.
        /// </summary>
        public void LoadConfiguration(int pumpStart,int totalPump)
        {
            if (File.Exists(@"Config.xml"))
            {



                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load("Config.xml");
                // ".//" searches every descendant and returns the first match or null. Without a
                // PumpConfig element, PumpConfig is null, and the loop throws
                // NullReferenceException on its first pass whenever totalPump is positive.
                XmlNode PumpConfig = doc.SelectSingleNode(".//PumpConfig");
                // With pumpStart 3 and totalPump 2 this looks up Pump3 and then Pump4 under
                // PumpConfig. With totalPump zero or negative the body never runs.
                for (int i = pumpStart; i < pumpStart+totalPump; i++)
                {
                    XmlNode Pump = PumpConfig.SelectSingleNode(".//Pump" + i.ToString());

                }
                // If there is no PumpMode element, PumpMode is null and the next line throws
                // NullReferenceException.
                XmlNode PumpMode = doc.SelectSingleNode(".//PumpMode");
                XmlNode Pumpsettings = PumpMode.SelectSingleNode(".//settings");
            
            }
        }
        /// <summary>
        /// Unlike LoadConfiguration, this reads from the given folder. It makes one forward pass,
        /// and a missing file leaves every field unchanged.
        /// </summary>
        public void ReadInfo(string path)
        {
            if (File.Exists(path + @"\Config.xml"))
            {
                XmlTextReader xmlReader = new XmlTextReader(path + @"\Config.xml");
                xmlReader.XmlResolver = null;
                // GetAttribute with an index past AttributeCount throws, as Read does on malformed
                // XML. The file is closed and the exception reaches the caller.
                try
                {
                    // Each node is visited once in document order. If an element name appears more
                    // than once, the last occurrence sets the fields.
                    while (xmlReader.Read())
                    {
                        // Closing tags carry the same Name as their opening tags. That is why
                        // every case also checks NodeType, so attributes are read only on the
                        // opening element.
                        switch (xmlReader.Name)
                        {
                            #region ProgramMode
                            case "ProgramMode":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strProgramMode = (xmlReader.GetAttribute(0));
                                }
                                break;
                            #endregion
                            #region ServerInfo
                            case "ServerInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strUri = (xmlReader.GetAttribute(0));
                                }
                                break;
                            #endregion
                            #region DataInfo
                            case "DataInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    // GetAttribute(int) indexes attributes in document order, so
                                    // <DataInfo a="S" b="P" c="U" d="D"/> gives strSrvname "S",
                                    // strPwd "P", strUid "U" and strDbName "D". Swapping two
                                    // attributes in the file swaps the fields.
                                    strSrvname = (xmlReader.GetAttribute(0));
                                    strPwd = (xmlReader.GetAttribute(1));
                                    strUid = (xmlReader.GetAttribute(2));
                                    strDbName = (xmlReader.GetAttribute(3));

                                }
                                break;
                            #endregion
                            #region AccountInfo
                            case "AccountInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strUserName = (xmlReader.GetAttribute(0));
                                    strPassword = (xmlReader.GetAttribute(1));
                                }
                                break;
                            #endregion
                            #region SecretKeyInfo
                            case "SecretKeyInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strSecretKey = (xmlReader.GetAttribute(0));
                                }
                                break;
                            #endregion
                            #region TimeOutInfor
                            case "TimeOutInfor":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strPostTimeOut = (xmlReader.GetAttribute(0));
                                    strTimePerSend = (xmlReader.GetAttribute(1));
                                }
                                break;
                            #endregion
                            #region HaveLogPermit
                            case "HaveLogPermit":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strHaveTcpLogPermit = (xmlReader.GetAttribute(0));
                                    strHaveHttpLogPermit = (xmlReader.GetAttribute(1));
                                }
                                break;
                            #endregion
                            #region ApiInfo
                            case "ApiInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strApiPumpSaleLog = (xmlReader.GetAttribute(0));
                                    strApiPumpTotalLog = (xmlReader.GetAttribute(1));
                                    strApiTankLog = (xmlReader.GetAttribute(2));
                                    strApiToken = (xmlReader.GetAttribute(3));
                                }
                                break;
                            #endregion
                            #region GaldevioInfo
                            case "GaldevioInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strGaldevioIp = (xmlReader.GetAttribute(0));
                                    strGaldevioPort = (xmlReader.GetAttribute(1));
                                    strAuthKey = (xmlReader.GetAttribute(2));
                                    // Only the first three attributes are required. The count
                                    // check lets a three-attribute GaldevioInfo load without
                                    // hitting the out-of-range index.
                                    if(xmlReader.AttributeCount > 3)
                                    {
                                        strTypeLoadConfig = (xmlReader.GetAttribute(3));
                                    }
                                }
                                break;
                            #endregion
                            #region DownloadFileUpdateInfo
                            case "DownloadFileUpdateInfo":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    // These four attributes are read without a count check, so all
                                    // of them have to be present.
                                    strUrlFileUpdate = (xmlReader.GetAttribute(0));
                                    strFileTextUpdate = (xmlReader.GetAttribute(1));
                                    strFileDownloadUpdate = (xmlReader.GetAttribute(2));
                                    strFileDownloadPerSend = (xmlReader.GetAttribute(3));                                    
                                }
                                break;
                            #endregion
                            #region ServerDirInf
                            case "ServerDirInf":
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    strServerDirUrlInit = (xmlReader.GetAttribute(0));
                                    strModeUse = (xmlReader.GetAttribute(1));

                                }
                                break;
                            #endregion
                        }
                    }
                }
                finally
                {
                    // The reader is closed even when an exception escapes, so the file handle is
                    // released.
                    xmlReader.Close();
                }
            }
        }
    }
}
