/*
 * Describes one preview screen: nine icon slots named by position, four background images, the
 * screen's name, type, button layout, channels and three scene texts. ParentScreen and SubScreens
 * let screens form a tree. The constructor creates an empty Channels list, but SubScreens and
 * every other reference start as null, so callers must check them before use. The class derives
 * from NotifyPropertyChangedBase, but its properties are auto-properties whose setters call
 * nothing, so a change made after binding is not announced by these setters.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    public class MultitouchScreen : NotifyPropertyChangedBase
    {
        public MultitouchChannelRender TopLeftIcon { get; set; }
        public MultitouchChannelRender TopRightIcon { get; set; }
        public MultitouchChannelRender BottomRightIcom { get; set; }
        public MultitouchChannelRender BottomLeftIcon { get; set; }
        public MultitouchChannelRender MiddleLeftIcon { get; set; }
        public MultitouchChannelRender MiddleRightIcon { get; set; }
        public MultitouchChannelRender CenterIcon { get; set; }
        public MultitouchChannelRender TopMiddleIcon { get; set; }
        public MultitouchChannelRender BottomMiddleIcon { get; set; }

        public ImageSource VerticalLeftBackground { get; set; }
        public ImageSource VerticalMiddleBackground { get; set; }
        public ImageSource VerticalRightBackground { get; set; }
        public ImageSource CircleMiddleBackground { get; set; }

        public string Name { get; set; }
        public Multitouch.ScreenType ScreenType { get; set; }
        public List<MultitouchChannel> Channels { get; set; }
        public Multitouch.ScreenButtonPositionExt ButtonPositionExt { get; set; }
        public MultitouchScreen ParentScreen { get; set; }

        public ObservableCollection<MultitouchScreen> SubScreens { get; set; }

        public bool NoPreviewAvailable { get; set; }
        public string TopScene { get; set; }
        public string MiddleScene { get; set; }
        public string BottomScene { get; set; }

        public MultitouchScreen()
        {
            Channels = new List<MultitouchChannel>();
        }
    }
}
