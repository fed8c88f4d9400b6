using FLYFI_BLL;
using Xunit;

namespace FLYFI.Tests
{
    public class PowerStatusTests
    {
        [Fact]
        public void StatusTextsForKnownAndUnknownValues()
        {
            SYSTEM_POWER_STATUS status = new SYSTEM_POWER_STATUS();
            status.ACLineStatus = 1;
            status.BatteryFlag = 1 | 8;
            status.BatteryLifePercent = 80;
            status.BatteryLifeTime = 2 * 3600 + 5 * 60 + 59;
            status.BatteryFullLifeTime = 45 * 60;
            Assert.Equal("在线", status.GetACLineStatus());
            Assert.Equal("高，充电中", status.GetBatteryFlag());
            Assert.Equal("80%", status.GetBatteryLifePercent());
            Assert.Equal("2小时5分钟", status.GetBatteryLifeTime());
            Assert.Equal("0小时45分钟", status.GetBatteryFullLifeTime());

            status.ACLineStatus = 0;
            status.BatteryFlag = 2 | 4;
            Assert.Equal("离线", status.GetACLineStatus());
            Assert.Equal("低，严重不足", status.GetBatteryFlag());
            status.BatteryFlag = 0;
            Assert.Equal("正常", status.GetBatteryFlag());
            status.BatteryFlag = 128;
            Assert.Equal("无电池", status.GetBatteryFlag());

            status.ACLineStatus = 255;
            status.BatteryFlag = 255;
            status.BatteryLifePercent = 255;
            status.BatteryLifeTime = -1;
            status.BatteryFullLifeTime = -1;
            Assert.Equal("未知", status.GetACLineStatus());
            Assert.Equal("未知", status.GetBatteryFlag());
            Assert.Equal("未知", status.GetBatteryLifePercent());
            Assert.Equal("未知", status.GetBatteryLifeTime());
            Assert.Equal("未知", status.GetBatteryFullLifeTime());
        }
    }
}
