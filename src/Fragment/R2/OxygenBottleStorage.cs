namespace Fragment.R2
{
    /// <summary>
    /// Storage that hands out oxygen bottles for breathing apparatus and holds four.
    /// </summary>
    public class OxygenBottleStorage : Storage
    {
        public OxygenBottleStorage()
        {
            GUIPicture = "R2_icons_oxygenbottlestorage";
            LocalizationKey = "OXYGENBOTTLESTORAGE";
            ToolCategory = ToolCategory.Rescue;
        }

        public override int ItemCount
        {
            get { return 4; }
        }

        public override ToolModel Clone()
        {
            return (OxygenBottleStorage)MemberwiseClone();
        }
    }
}
