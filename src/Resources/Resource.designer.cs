namespace evtezo.android
{
    public partial class Resource
    {
        public partial class Mipmap
        {
            public const int ic_launcher_round = 0x7f030000;
        }
    }
}
