/*
 * Device list scroller that holds its owning page, so DeviceEntry rows can reach it.
 */
using drataVio.core.actions;

namespace prefabs.settings {
    public sealed class DeviceScroller : InfiniteScroller<GetDevices.UserDevice> {
        public DeviceManagerPage deviceManager { get; set; }
    }
}
