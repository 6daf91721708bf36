/*
 * PlantPicture is a persisted picture entry belonging to a Plant. It holds its number within the
 * plant, a file path, subfolder names, and flags for watermarking, new creation and deletion.
 * Every setter raises a property-changed notification, except that Deleted raises one only on a
 * real change. Equals treats two pictures as the same when they point to the same Plant instance
 * and share a picture number. BusinessEquals instead compares values property by property through
 * reflection, skipping Id and the owning Plant.
 */
using CalteNix.Addax.Entities;
using System;
using System.Reflection;
using System.Linq;


namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class PlantPicture : Entity
    {


        public const string PlantProperty = "Plant";
        public const string PicturePathProperty = "PicturePath";
        public const string PictureNumberProperty = "PictureNumber";
        public const string PictureSubfolderProperty = "PictureSubfolder";
        public const string PictureNewSubfolderProperty = "PictureNewSubfolder";
        public const string WatermarkedProperty = "Watermarked";
        public const string DeletedProperty = "Deleted";

        private bool deleted;
        private int pictureNumber;
        private string picturePath;
        private Plant plant;
        private string pictureSubfolder;
        private bool newlyCreated;
        private string pictureNewSubfolder;
        private bool watermarked;

        public virtual Plant Plant
        {
            get
            {
                return plant;
            }
            set
            {
                plant = value;
                RaisePropertyChanged(PlantProperty);
            }
        }

        /// <summary>
        /// The name is read through Plant, so this getter throws a NullReferenceException when no
        /// Plant is set.
        /// </summary>
        public virtual string PlantName
        {
            get 
            {
                return Plant.ProductName;
            }
        }

        public virtual string PicturePath
        {
            get
            {
                return picturePath;
            }
            set
            {
                picturePath = value;
                RaisePropertyChanged(PicturePathProperty);
            }
        }

        public virtual string PictureSubfolder
        {
            get
            {
                return pictureSubfolder;
            }
            set
            {
                pictureSubfolder = value;
                RaisePropertyChanged(PictureSubfolderProperty);
            }
        }
        
        /// <summary>
        /// Plant.SortPictures rewrites this number to 1, 2, 3 and so on in sorted order.
        /// </summary>
        public virtual int PictureNumber
        {
            get
            {
                return pictureNumber;
            }
            set
            { 
                pictureNumber = value;
                RaisePropertyChanged(PictureNumberProperty);
            }
        }

        public virtual bool NewlyCreated
        {
            get
            {
                return newlyCreated;
            }
            set
            {
                newlyCreated = value;
                RaisePropertyChanged("NewlyCreated");
            }
        }

        public virtual string PictureNewSubfolder
        {
            get
            {
                return pictureNewSubfolder;
            }
            set
            {
                pictureNewSubfolder = value;
                RaisePropertyChanged(PictureNewSubfolderProperty);
            }
        }

        public virtual bool Watermarked
        {
            get
            {
                return watermarked;
            }
            set
            {
                watermarked = value;
                RaisePropertyChanged(WatermarkedProperty);
            }
        }

        /// <summary>
        /// Equality depends on the owning Plant reference plus PictureNumber, not on Id or path.
        /// Two entries for the same Plant object that are both numbered 2 are equal even with
        /// different paths. The same number under two separately loaded Plant objects is not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            PlantPicture pp = obj as PlantPicture;
            // Casting to object forces a reference comparison, so no == operator defined on these
            // types takes part.
            if ((object)pp == null)
                return false;

           if ((object)this.Plant == (object)pp.Plant && this.PictureNumber == pp.PictureNumber )
                return true;

           return false;
        }

        public virtual bool Deleted
        {
            get
            {
                return deleted;
            }
            set
            {
                // Returning early on an unchanged value means that setting the same value twice
                // raises only one notification.
                if (value == deleted) return;
                deleted = value;
                RaisePropertyChanged(DeletedProperty);
            }
        }


        /// <summary>
        /// The comparison runs in four steps, and each returns false as soon as one property
        /// differs. The steps cover scalar properties, entity references, entity collections and
        /// then other collections. other must not be null, and an object of a different runtime
        /// type never matches.
        /// </summary>
        public override bool BusinessEquals(Entity other)
        {
            var type = other.GetType();
            if (this.GetType() != type)
                return false;

            // Id is left out, so a saved copy and an unsaved copy can match, and entity-typed
            // properties are left for the later steps. This set includes PlantName, which reads
            // Plant, so GetValue throws if either picture has no Plant.
            var propertiesToCompare =
                type.GetProperties().Where(pr => !pr.Name.Equals("Id"))
                    .Where(pr => !(typeof(Entity).IsAssignableFrom(pr.PropertyType))).ToList();

            // Properties whose type has no generic arguments are compared with Equals called on
            // the value from this object. Null equals only null, so PicturePath null here and
            // "a.jpg" there fails.
            var simpleComparison = propertiesToCompare.Where(pi => pi.PropertyType.GetGenericArguments().Length == 0).All(
                pi => (pi.GetValue(this, null) == null && pi.GetValue(other, null) == null) ||
                      (pi.GetValue(this, null) != null && pi.GetValue(this, null).Equals(pi.GetValue(other, null)))
                );

            if (!simpleComparison)
                return false;

              // Plant is skipped, so the owning plants are not compared entity by entity. Their
              // product names were already compared through PlantName.
              var propertiesToCompare2 =
                type.GetProperties().Where(pr => !pr.Name.Equals(PlantProperty))
                    .Where(pr => typeof(Entity).IsAssignableFrom(pr.PropertyType)).ToList();
            var entityComparison = propertiesToCompare2.All(
                pi => (pi.GetValue(this, null) == null && pi.GetValue(other, null) == null) ||
                      (pi.GetValue(this, null) != null && ((Entity)pi.GetValue(this, null)).BusinessEquals((Entity)pi.GetValue(other, null)))
                );
            if (!entityComparison)
                return false;

            // Generic properties whose first type argument is an entity are handed to
            // CollectionsEqual.
            var collectionEntityComparison = propertiesToCompare.Where(
                                pi => pi.PropertyType.GetGenericArguments().Length != 0 &&
                                        typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First())).All(
            pi => CollectionsEqual(pi.GetValue(this, null), pi.GetValue(other, null)));
            if (!collectionEntityComparison)
                return false;


            // The remaining generic properties go to CollectionsEqualSimple together with their
            // element type.
            var collectionSimpleComparison = propertiesToCompare.Where(
                                            pi => pi.PropertyType.GetGenericArguments().Length != 0 &&
                                                    !typeof(Entity).IsAssignableFrom(pi.PropertyType.GetGenericArguments().First())).All(
            pi => CollectionsEqualSimple(pi.GetValue(this, null), pi.GetValue(other, null), pi.PropertyType.GetGenericArguments().First()));
            if (!collectionSimpleComparison)
                return false;
   
            return true;
        }
    }
}
