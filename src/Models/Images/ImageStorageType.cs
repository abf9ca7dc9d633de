namespace rensatro.Models.Images
{
    /// <summary>
    /// A picture stored with the item record. Order -1 appends the picture; a null
    /// VariationInformation marks an item picture, otherwise it names the variation value.
    /// </summary>
    public class ImageStorageType
    {
        public ImageStorageType()
        {
        }

        public ImageStorageType(byte[] image)
        {
            this.Image = image;
        }

        public byte[] Image { get; set; }

        public string Name { get; set; }

        public int Order { get; set; } = -1;

        public string VariationInformation { get; set; }
    }
}
