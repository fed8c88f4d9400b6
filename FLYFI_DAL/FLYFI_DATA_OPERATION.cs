/*
 * Keeps per-device connection records and shared network settings in one XML file,
 * Resources\Data\FLYFI_XML_USERDATA.xml, resolved against the current working directory. Each
 * public method reloads the whole file through GetXmlDocumentAndLoad and walks from the
 * FLYFI_XML_USERDATA root into either the ConnectionUserData or the ShareUserData section. The
 * write methods then save the whole document back. Nothing is cached between calls, so every read
 * sees the file as last saved. If loading fails, xmlError may write a default file, and the load
 * is then retried once.
 */
using System;
using System.IO;
using System.Xml;

namespace FLYFI_DAL
{
    /// <summary>
    /// Holds only static methods and no fields; all data lives in the XML file.
    /// </summary>
    public class FLYFI_DATA_OPERATION
    {
        /// <summary>
        /// 查询XML中相应节点字符串
        /// </summary>
        /// <param name="UserMac">用户mac连接地址</param>
        /// <param name="SelectNode">查询的xml节点</param>
        /// <returns>相应xml节点内容</returns>
        public static string Select_Connect_Xml(string UserMac, string SelectNode)
        {
            // Stays null when no record has this MAC or the record has no child named SelectNode.
            string _ShowStr = null;
            XmlDocument xmlDoc = GetXmlDocumentAndLoad();

            // Only the first ConnectionUserData section is searched, because the outer break stops
            // the loop after it.
            foreach (XmlNode node in xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA").ChildNodes)
            {
                if (node.Name == "ConnectionUserData")//判断连接节点数据
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node1;
                        if (xe.GetAttribute("UserMacAddress") == UserMac)
                        {
                            foreach (XmlNode node2 in xe.ChildNodes)
                            {
                                XmlElement xee = (XmlElement)node2;
                                if (xee.Name == SelectNode)
                                {
                                    _ShowStr = xee.InnerText;
                                    // The first child with the requested name wins, and the break
                                    // on 39 stops at the first record with a matching MAC, so
                                    // duplicate MACs after it are never read.
                                    break;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }
            return _ShowStr;
        }

        /// <summary>
        /// 跟新XML中节点字符串
        /// </summary>
        /// <param name="UserMac">用户mac连接地址</param>
        /// <param name="UserName">用户名</param>
        /// <param name="UserImage">用户图标</param>
        /// <returns>请求成功</returns>
        public static bool SET_Connect_Xml(string UserMac, string UserName, string UserImage)
        {
            // Acts as an upsert and always returns true. The file is loaded once for the existence
            // check and again by the chosen branch.
            if (QueryConnectIsHave(UserMac))
            {
                AmendConnet(UserMac, UserName, UserImage);
                return true;
            }
            else
            {
                NewConnet(UserMac, UserName, UserImage);
                return true;
            }
        }

        #region Xml插入模块

        /// <summary>
        /// 新建连接Xml数据
        /// </summary>
        private static bool NewConnet(string UserMac, string UserName, string UserImage)
        {
            // Appends a ConnectionUser with the MAC as an attribute and UserName then UserImage
            // children, the same shape that Select_Connect_Xml and AmendConnet look for.
            XmlDocument xmlDoc = GetXmlDocumentAndLoad();
            //获取根节点
            XmlNode root = xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA");
            XmlNode UserConnect = root.SelectSingleNode("ConnectionUserData");
            //创建一个新节点新节点
            XmlElement NewConnetXe = xmlDoc.CreateElement("ConnectionUser");
            //新节点属性
            NewConnetXe.SetAttribute("UserMacAddress", UserMac);

            //新节点内容
            XmlElement NewConnectXe_UserName = xmlDoc.CreateElement("UserName");
            // Assigning InnerText escapes markup characters, so the name is stored as text and not
            // parsed as XML.
            NewConnectXe_UserName.InnerText = UserName;
            NewConnetXe.AppendChild(NewConnectXe_UserName);

            XmlElement NewConnectXe_UserImage = xmlDoc.CreateElement("UserImage");
            NewConnectXe_UserImage.InnerText = UserImage;
            NewConnetXe.AppendChild(NewConnectXe_UserImage);

            //插入新数据
            UserConnect.AppendChild(NewConnetXe);
            // Saving to this relative path writes to the same file that GetXmlDocumentAndLoad
            // reads.
            xmlDoc.Save("Resources\\Data\\FLYFI_XML_USERDATA.xml");
            return true;
        }
        /// <summary>
        /// 修改用户名
        /// </summary>
        private static bool AmendConnet(string UserMac, string UserName, string UserImage)
        {
            // Complete becomes true only when a record with this MAC is found; SET_Connect_Xml
            // ignores this result.
            bool Complete = false;
            XmlDocument xmlDoc = GetXmlDocumentAndLoad();


            foreach (XmlNode node in xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA").ChildNodes)
            {
                if (node.Name == "ConnectionUserData")//判断连接节点数据
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node1;
                        if (xe.GetAttribute("UserMacAddress") == UserMac)
                        {
                            foreach (XmlNode node2 in xe.ChildNodes)
                            {
                                XmlElement xee = (XmlElement)node2;

                                // Only existing UserName and UserImage children are overwritten. A
                                // record that lacks one of them does not gain it here.
                                switch (xee.Name)
                                {
                                    case "UserName":
                                        xee.InnerText = UserName;
                                        break;
                                    case "UserImage":
                                        xee.InnerText = UserImage;
                                        break;
                                }
                            }
                            Complete = true;
                            break;
                        }
                    }
                    break;
                }
            }
            // The document is saved even when no record matched, which rewrites the file
            // unchanged.
            xmlDoc.Save("Resources\\Data\\FLYFI_XML_USERDATA.xml");
            return Complete;
        }

        /// <summary>
        /// 查询XML中是否存在此MAC值
        /// </summary>
        private static bool QueryConnectIsHave(string UserMac)
        {
            // Uses the same first-section, first-match lookup as Select_Connect_Xml, so the
            // update-or-insert choice in SET_Connect_Xml agrees with what a later select finds.
            bool Complete = false;
            XmlDocument xmlDoc = GetXmlDocumentAndLoad();


            foreach (XmlNode node in xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA").ChildNodes)
            {
                if (node.Name == "ConnectionUserData")//判断连接节点数据
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node1;
                        if (xe.GetAttribute("UserMacAddress") == UserMac)
                        {
                            Complete = true;
                            break;
                        }
                    }
                    break;
                }
            }
            return Complete;
        }

        #endregion

        #region Share

        /// <summary>
        /// 查询XML中相应节点字符串
        /// </summary>
        /// <param name="SelectNode">查询的xml节点</param>
        /// <returns>相应xml节点内容</returns>
        public static string Select_Share_Xml(string SelectNode)
        {
            // With the default file, asking for ShareSSID returns the text of that element, and a
            // name with no matching child returns null.
            string _ShowStr = null;

            XmlDocument xmlDoc = GetXmlDocumentAndLoad();

            foreach (XmlNode node in xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA").ChildNodes)
            {
                // As with connections, only the first ShareUserData section is examined.
                if (node.Name == "ShareUserData")//判断连接节点数据
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        XmlElement xee = (XmlElement)node1;
                        if (xee.Name == SelectNode)
                        {
                            _ShowStr = xee.InnerText;
                            break;
                        }
                    }
                    break;
                }
            }
            return _ShowStr;
        }

        /// <summary>
        /// 跟新XML中节点字符串
        /// </summary>
        /// <param name="Node">节点名称</param>
        /// <param name="Updatestr">新数据</param>
        /// <returns>请求成功</returns>
        public static bool SET_Share_Xml(string Node, string Updatestr)
        {
            // Only an element that already exists under ShareUserData is changed. An unknown Node
            // name leaves the content as it was, yet the file is still saved and true is returned.
            XmlDocument xmlDoc = GetXmlDocumentAndLoad();

            foreach (XmlNode node in xmlDoc.SelectSingleNode("FLYFI_XML_USERDATA").ChildNodes)
            {
                if (node.Name == "ShareUserData")//判断连接节点数据
                {
                    foreach (XmlNode node1 in node.ChildNodes)
                    {
                        XmlElement xe = (XmlElement)node1;
                        if (xe.Name == Node)
                        {
                            xe.InnerText = Updatestr;
                            break;
                        }
                    }
                    break;
                }
            }
            xmlDoc.Save("Resources\\Data\\FLYFI_XML_USERDATA.xml");
            return true;
        }
        #endregion

        /// <summary>
        /// 读取并加载Xml数据
        /// </summary>
        private static XmlDocument GetXmlDocumentAndLoad()
        {
            //防Xml丢失程序
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDoc.XmlResolver = null;
            try
            {
                // Relative path, so this depends on the process's current directory, the same base
                // xmlError builds from Environment.CurrentDirectory.
                xmlDoc.Load("Resources\\Data\\FLYFI_XML_USERDATA.xml");
            }
            catch (Exception ex)
            {
                // Load failed: a missing or unparsable file is recreated with defaults; a file that
                // exists but cannot be read rethrows the load error.
                if (xmlError(ex is XmlException))
                    xmlDoc.Load("Resources\\Data\\FLYFI_XML_USERDATA.xml");
                else
                    throw;
            }
            return xmlDoc;
        }

        /// <summary>
        /// 丢失或者错误修复方法
        /// </summary>
        private static bool xmlError(bool IsDamaged)
        {
            bool Complete = false;
            // Uses the same base as the relative path in Load and Save, so the regenerated file
            // lands where the retry reads it. CreateDirectory does nothing if the folder already
            // exists.
            string currPath = Environment.CurrentDirectory + "\\Resources\\Data";
            Directory.CreateDirectory(currPath);

            string FILE_NAME = currPath + "\\FLYFI_XML_USERDATA.xml";

            // Three cases: if the file is missing, a default is written and true is returned; if
            // it exists but failed XML parsing, it is copied to .bak and rewritten, returning
            // true; if it exists and failed for another reason, nothing is written and false makes
            // the caller rethrow.
            bool isExist = File.Exists(FILE_NAME);
            //损坏的文件留作备份
            if (isExist && IsDamaged)
                File.Copy(FILE_NAME, FILE_NAME + ".bak", true);
            if (!isExist || IsDamaged)
            {
                // CreateText replaces any existing content and writes UTF-8, which matches the
                // declaration on the first written line.
                using (StreamWriter sw = File.CreateText(FILE_NAME))
                {
                    // The default layout has one ShareUserData section with ShareSSID and
                    // SharePassword, and one ConnectionUserData section with a single placeholder
                    // ConnectionUser, giving every lookup above a section to find.
                    sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                    sw.WriteLine("<FLYFI_XML_USERDATA>");
                    sw.WriteLine("<ShareUserData>");
                    sw.WriteLine("<ShareSSID>FLYFI_SSID</ShareSSID>");
                    sw.WriteLine("<SharePassword>00000000</SharePassword>");
                    sw.WriteLine("</ShareUserData>");
                    sw.WriteLine("<ConnectionUserData>");
                    sw.WriteLine("<ConnectionUser UserMacAddress=\"00:00:00:00:00:00\">");
                    sw.WriteLine("<UserName>FLYFI</UserName>");
                    sw.WriteLine("<UserImage>IconDefault</UserImage>");
                    sw.WriteLine("</ConnectionUser>");
                    sw.WriteLine("</ConnectionUserData>");
                    sw.WriteLine("</FLYFI_XML_USERDATA>");
                    Complete = true;
                }
            }
            // True means a fresh file now exists and the load is worth retrying.
            return Complete;
        }
    }
}
