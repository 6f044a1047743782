/*
 * Sends phone and system events to the started program: home and a return through launch or a
 * link, Bluetooth off and on, and panels taken out of reach and brought back. Each test reads the
 * pages and popups that follow. One test times its steps against the first list's scan, using a
 * stopwatch restarted when the list shows.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Xunit;

namespace TORMETO.Tests
{
    // The phone's buttons and the system's events on the started program: the home button and the return through the
    // app's icon or a link, the Bluetooth radio switched off and on, a simulated panel out of reach and back.
    public class StartSystemTests
    {
        [Fact]
        public void HomeClosesTheConnectionPopupAndTheReturnScansAgainListingAFavouriteOutOfReachUnderItsHeader()
        {
            using var host = Host.Start();
            host.See("[AccessPointNameLabel] Unitouch Lobby");
            // Stars the first listed row, Lobby, which is what the out-of-range check below
            // expects.
            host.Type("AccessPointFavoriteContainer");
            host.See("[AccessPointFavoriteSelected]");
            host.Tap("Unitouch Office", "popup: DeviceConnectionPopupPage");
            // Lobby leaves reach while the connection popup is open; home closes the popup and
            // launch brings back a fresh scan.
            host.Type("<out of reach Unitouch Lobby>", "<home>", "<launch>");
            // The starred Lobby, not found by the new scan, is listed under the out-of-range
            // header.
            host.See("[AccessPointOutOfRangeTitleLabel]", "[AccessPointOutOfRangeNameLabel] Unitouch Lobby");
        }

        [Fact]
        public void ReturnReconnectsTheDevicePageWhileItsPanelIsInReachAndReportsTheLossWhenNot()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            // Home and launch on the device page pass through the connection popup again and land
            // on the same panel.
            host.Type("<home>", "<launch>");
            host.Expect("popup: DeviceConnectionPopupPage");
            host.See("[PageTitleText] Unitouch Lobby");
            host.Type("StripControlsLightsOffImage");
            host.See("[GlobalLightsOffImage]");

            // Lobby leaves reach while the app is in the background, so the return is expected to
            // try, fall back to the list and report the lost connection.
            host.Type("<home>", "<out of reach Unitouch Lobby>", "<launch>");
            host.Expect("popup: DeviceConnectionPopupPage", "page: AccessPointListPage", "popup: BleConnectionLostPopupPage");
        }

        [Fact]
        public void LinkWhileRunningOpensTheConnectionToItsDevice()
        {
            using var host = Host.Start();
            host.Connect("Unitouch Lobby");
            // A link launched while connected to Lobby opens the connection to the device in its
            // Id and Name.
            host.Type("<launch tormeto://connect?Id=D0:C0:DE:00:00:02&Name=Unitouch%20Office>");
            host.Expect("popup: DeviceConnectionPopupPage", "page: DevicePage");
            host.See("[PageTitleText] Unitouch Office");
        }

        [Fact]
        public void BluetoothOffCancelsTheConnectionShowsItsViewAndLeavesTheDevicePageAndItsReturnScansAgain()
        {
            using var host = Host.Start();
            host.See("[AccessPointNameLabel] Unitouch Lobby");
            host.Type("AccessPointFavoriteContainer");
            host.See("[AccessPointFavoriteSelected]");
            host.Tap("Unitouch Office", "popup: DeviceConnectionPopupPage");
            // Bluetooth goes off while the connection popup is open; the list then shows the
            // no-Bluetooth view.
            host.Type("<bluetooth off>");
            host.See("[NoBLEImage]", "[NoBLELabel]");
            // With Bluetooth back on and Lobby out of reach, the starred Lobby is listed as out of
            // range.
            host.Type("<out of reach Unitouch Lobby>", "<bluetooth on>");
            host.See("[AccessPointOutOfRangeNameLabel] Unitouch Lobby");
            host.Connect("Unitouch Office");
            // Bluetooth off on the device page leaves it for the list.
            host.Type("<bluetooth off>");
            host.Expect("page: AccessPointListPage");
            host.See("[NoBLELabel]");
        }

        [Fact]
        public void BluetoothOffViewOffersTheDemo()
        {
            using var host = Host.Start();
            host.Type("<bluetooth off>");
            host.See("[NoBLELabel] Devices are found over Bluetooth. Bluetooth is off. Turn it on", "[SimulationDevicesButton]");
            host.Tap("SimulationDevicesButton", "page: AccessPointListDemoPage");
        }

        [Fact]
        public void ConnectingToAPanelOutOfReachFails()
        {
            using var host = Host.Start();
            host.See("[AccessPointNameLabel] Unitouch Office");
            host.Type("<out of reach Unitouch Office>");
            host.Tap("Unitouch Office", "popup: DeviceConnectionPopupPage");
            // Connect on a panel out of reach brings the lost-connection popup instead of the
            // device page.
            host.Tap("Connect", "popup: BleConnectionLostPopupPage");
            host.See("[ConnectionLostMessageLabel] Could not connect to the device.");
        }

        // The panel goes while the first list's scan (10 s) still waits, and comes back once that wait is over: the list
        // shown again must still be scanning, so that Retry finds it.
        [Fact]
        public void PanelOutOfReachBringsTheLostConnectionPopupWhoseHelpRetriesOnceItIsBack()
        {
            var listShown = Stopwatch.StartNew();
            // Sleeps only what is left until the given second after the list showed, and never a
            // negative span; if connecting took 4 s, Until(6) sleeps 2 s.
            void Until(double seconds) => Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, seconds - listShown.Elapsed.TotalSeconds)));
            using var host = Host.Start();
            listShown.Restart();
            host.Connect("Unitouch Lobby");
            // By 6 s Lobby goes; by 12 s it is back in reach. This is after the 10 s wait, so only
            // a scan still running can find it.
            Until(6);
            host.Type("<out of reach Unitouch Lobby>");
            host.Expect("page: AccessPointListPage", "popup: BleConnectionLostPopupPage");
            Until(12);
            host.Type("<in reach Unitouch Lobby>");
            Until(15);
            // The help label opens the failure page, which names the panel and gives the timeout
            // as the reason.
            host.Tap("BLEConnectionLostHelpLabel", "page: BleConnectionFailedPage");
            host.See("[PageTitleText] Unitouch Lobby", "The device did not answer in time.");
            host.Tap("BleConnectionFailedRetryButton", "popup: DeviceConnectionPopupPage");
            host.Expect("page: DevicePage");
        }
    }
}
