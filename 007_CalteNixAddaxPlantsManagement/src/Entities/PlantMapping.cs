/*
 * This Fluent NHibernate mapping stores Plant as a subclass of Product in its own PLANT table.
 * Enum properties are mapped through their string twins, so the database holds their text and
 * loading parses it back through the AsString setters. The month, position and soil lists are
 * value collections, each in its own table.
 */
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using FluentNHibernate.Mapping;
using FluentNHibernate.Automapping.Alterations;
using FluentNHibernate.Automapping;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class PlantMapping : SubclassMap<Plant>
    {
        public PlantMapping()
        {
            Table("PLANT");
            Map(p => p.PolishName);
            Map(p => p.PlantTypeAsString);
            Map(p => p.ShapeAsString);
            Map(p => p.FruitColorAsString);
            Map(p => p.FlowerColorAsString);
            Map(p => p.Height10Y);
            Map(p => p.HeightFinal);
            Map(p => p.Width10Y);
            Map(p => p.WidthFinal);
            Map(p => p.DistanceBetweenFrom);
            Map(p => p.DistanceBetweenTo);
            Map(p => p.NumberOnSquare);
            Map(p => p.Evergreen);
            Map(p => p.Pbr);
            Map(p => p.SoilWetAsString);
            Map(p => p.LeafMainColorAsString);
            Map(p => p.LeafSecondColorAsString);
            // An element collection stores plain values, one row per item in the named column.
            // Cascade.All lets saving or deleting the plant carry its rows with it.
            HasMany(p => p.SoilTypeList).Element("SOIL_TYPE").Cascade.All().Table("PLANT_SOIL");
            HasMany(p => p.PositionList)
                .Element("POSITION_NUMBER")
                .Cascade.All()
                .Table("PLANT_POSITION");
            HasMany(p => p.FlowerTimeList).Element("FLOWER_MONTH").Cascade.All().Table("FLOWER_TIME");
            HasMany(p => p.FruitTimeList).Element("FRUIT_MONTH").Cascade.All().Table("FRUIT_TIME");
            // Inverse leaves the PLANT_ID key to be written from the picture side, so each picture
            // needs its Plant set to be linked. AllDeleteOrphan deletes a picture once it is
            // removed from this list.
            HasMany(p => p.Pictures).Table("PLANT_PICTURES").KeyColumn("PLANT_ID").Inverse().Cascade.AllDeleteOrphan();
        }



    }
}
