// The ids of the Android resources that MainActivity names (Resources/layout).
namespace MySchoolApp.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f030000;
            public const int Toolbar = 0x7f030001;
        }
    }
}
