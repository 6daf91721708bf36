/*
 * Maps PlantPicture for persistence: its path, number, subfolder and watermark flag become
 * columns, and its owning Plant is linked through the Plant_Id column.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class PlantPictureMapping : EntityMap<PlantPicture>
    {
        public PlantPictureMapping()
        {
            this.Map(p => p.PicturePath);
            this.Map(p => p.PictureNumber);
            this.Map(p => p.PictureSubfolder);
            this.Map(p => p.Watermarked);
            References(p => p.Plant, "Plant_Id");
        }

        /// <summary>
        /// Returns the sequence name that the EntityMap base type reads through this override.
        /// </summary>
        public override string getSeqName()
        {
            return "PLANT_PICTURES_ID_SEQ";
        }
    }
}
