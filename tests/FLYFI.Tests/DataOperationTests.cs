using System.IO;
using System.Xml.Linq;
using FLYFI_DAL;
using Xunit;

namespace FLYFI.Tests
{
    public class DataOperationTests : WorkingFolder
    {
        [Fact]
        public void FirstReadCreatesDefaultFileWithShareSettings()
        {
            Assert.Equal("FLYFI_SSID", FLYFI_DATA_OPERATION.Select_Share_Xml("ShareSSID"));
            Assert.True(File.Exists(Path.Combine(this.Folder, "Resources", "Data", "FLYFI_XML_USERDATA.xml")));
            Assert.Equal("00000000", FLYFI_DATA_OPERATION.Select_Share_Xml("SharePassword"));
        }

        [Fact]
        public void DamagedFileIsKeptAsBackupAndRebuilt()
        {
            string file = Path.Combine(this.Folder, "Resources", "Data", "FLYFI_XML_USERDATA.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<FLYFI_XML_USERDATA><ShareUserData>");

            Assert.Equal("FLYFI_SSID", FLYFI_DATA_OPERATION.Select_Share_Xml("ShareSSID"));
            Assert.Equal("<FLYFI_XML_USERDATA><ShareUserData>", File.ReadAllText(file + ".bak"));
        }

        [Fact]
        public void ShareSettingsAreReadBack()
        {
            FLYFI_DATA_OPERATION.SET_Share_Xml("ShareSSID", "Cafe");
            FLYFI_DATA_OPERATION.SET_Share_Xml("SharePassword", "secret99");

            Assert.Equal("Cafe", FLYFI_DATA_OPERATION.Select_Share_Xml("ShareSSID"));
            Assert.Equal("secret99", FLYFI_DATA_OPERATION.Select_Share_Xml("SharePassword"));
        }

        [Fact]
        public void ConnectAddsThenUpdatesOneEntry()
        {
            const string mac = "aa:bb:cc:dd:ee:01";
            FLYFI_DATA_OPERATION.SET_Connect_Xml(mac, "Phone", "Android");
            Assert.Equal("Phone", FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserName"));
            Assert.Equal("Android", FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserImage"));

            FLYFI_DATA_OPERATION.SET_Connect_Xml(mac, "Tablet", "PS");
            Assert.Equal("Tablet", FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserName"));
            Assert.Equal("PS", FLYFI_DATA_OPERATION.Select_Connect_Xml(mac, "UserImage"));
            XDocument doc = XDocument.Load(Path.Combine(this.Folder, "Resources", "Data", "FLYFI_XML_USERDATA.xml"));
            Assert.Single(doc.Descendants("ConnectionUser"), e => (string)e.Attribute("UserMacAddress") == mac);

            Assert.Null(FLYFI_DATA_OPERATION.Select_Connect_Xml("aa:bb:cc:dd:ee:99", "UserName"));
        }
    }
}
