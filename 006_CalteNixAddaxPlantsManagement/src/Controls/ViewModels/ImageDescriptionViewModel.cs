/*
 * Exposes a Plant and an ImageDescriptionConfiguration to a WPF view as a set of Visibility values
 * for description icons, plus an image for the plant's shape. Every visibility getter follows one
 * pattern: with neither plant nor configuration it is Visible; with no plant it follows the
 * configuration's flag for that group; with a plant it needs both the flag and matching plant
 * data. Setting ContentPlant raises change notifications for the derived properties so bindings
 * re-read them. Setting Configuration subscribes to the configuration's own PropertyChanged,
 * forwards matching notifications, and syncs Size. Distance and Size write the margin and height
 * straight onto the elements already held in ImagesList, so that list must be filled before those
 * setters run for them to have any effect.
 */
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Entities;
using System.Collections.Generic;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Controls.ViewModels
{
    /// <summary>
    /// None of the Visibility properties below store a value; each get works its answer out again
    /// from ContentPlant and _configuration. A bound view therefore only updates when the matching
    /// name constant is passed to RaisePropertyChanged.
    /// </summary>
    public class ImageDescriptionViewModel : EntityViewModel<Plant>
    {
        /// <summary>
        /// Needs both EverGreenVisible and the plant's Evergreen flag. For example, a plant with
        /// Evergreen true under a configuration with EverGreenVisible false gives Collapsed. With
        /// no plant, the flag alone decides, so the icon can appear as a placeholder.
        /// </summary>
        public System.Windows.Visibility Evergreen
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.EverGreenVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.EverGreenVisible && ContentPlant.Evergreen) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The ten-year size is shown when at least one of Height10Y and Width10Y is above zero.
        /// For example, Height10Y 0 and Width10Y 2 with Size10YVisible true gives Visible. When
        /// both are 0, the result is Collapsed even though the flag is on.
        /// </summary>
        public System.Windows.Visibility Size10Y
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.Size10YVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.Size10YVisible && (ContentPlant.Height10Y>0 || ContentPlant.Width10Y>0)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// There are two routes to Visible. The first is SizeTillVisible with a final height or
        /// width above zero. The second is TillIfNo10Y, which shows the final size in place of a
        /// missing ten-year size. For example, with SizeTillVisible false, TillIfNo10Y true,
        /// Height10Y 0, Width10Y 0 and HeightFinal 5, the second route gives Visible. Give Width10Y
        /// a value of 1 and the result becomes Collapsed.
        /// </summary>
        public System.Windows.Visibility SizeTill
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SizeTillVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SizeTillVisible && (ContentPlant.HeightFinal>0 || ContentPlant.WidthFinal>0)) return Visibility.Visible;
			    else if (_configuration.TillIfNo10Y && (ContentPlant.Height10Y<=0 && ContentPlant.Width10Y<=0 && (ContentPlant.HeightFinal>0 || ContentPlant.WidthFinal>0)))return Visibility.Visible;
			    else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// FullSun, HalfSun and Shaded all share the PositionVisible flag. Each one tests whether
        /// its own value is in the plant's PositionList, so any number of the three can be visible
        /// together. With no plant and the flag on, all three show.
        /// </summary>
        public System.Windows.Visibility FullSun
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.PositionVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.PositionVisible && ContentPlant.PositionList.Contains(PlantPositions.FullSun)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility HalfSun
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.PositionVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.PositionVisible && ContentPlant.PositionList.Contains(PlantPositions.HalfSun)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Shaded
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.PositionVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.PositionVisible && ContentPlant.PositionList.Contains(PlantPositions.Shaded)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// SemiSour, Mild, Rule, Tolerant and Sour form the soil group and share the SoilPhVisible
        /// flag. Each tests SoilTypeList for one SoilTypes value, so a plant listing several soil
        /// types shows several icons.
        /// </summary>
        public System.Windows.Visibility SemiSour
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SoilPhVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SoilPhVisible && ContentPlant.SoilTypeList.Contains(SoilTypes.SemiSour)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Mild
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SoilPhVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SoilPhVisible && ContentPlant.SoilTypeList.Contains(SoilTypes.Mild)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Dry, Wet, VeryWet and Flooded share WetnessVisible. Unlike the list-based groups, they
        /// compare the plant's single SoilWet value by equality against one SoilWetness member
        /// each.
        /// </summary>
        public System.Windows.Visibility Dry
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.WetnessVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.WetnessVisible && ContentPlant.SoilWet == SoilWetness.ToleratesDry) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Wet
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.WetnessVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.WetnessVisible && ContentPlant.SoilWet == SoilWetness.ToleratesWet) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility VeryWet
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.WetnessVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.WetnessVisible && ContentPlant.SoilWet == SoilWetness.ToleratesVeryWet) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Flooded
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.WetnessVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.WetnessVisible && ContentPlant.SoilWet == SoilWetness.ToleratesFlooding) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Rule belongs to the SoilPhVisible group and tests SoilTypes.Alkaline.
        /// </summary>
        public System.Windows.Visibility Rule
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SoilPhVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SoilPhVisible && ContentPlant.SoilTypeList.Contains(SoilTypes.Alkaline)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Tolerant
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SoilPhVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SoilPhVisible && ContentPlant.SoilTypeList.Contains(SoilTypes.Tolerant)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        public System.Windows.Visibility Sour
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.SoilPhVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.SoilPhVisible && ContentPlant.SoilTypeList.Contains(SoilTypes.Sour)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shown when either leaf colour is anything other than PlantColors.NoColor, so a plant
        /// with only a secondary leaf colour still shows the icon.
        /// </summary>
        public System.Windows.Visibility LeafColorVisible
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.LeafColorVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.LeafColorVisible && (ContentPlant.LeafMainColor!=PlantColors.NoColor || ContentPlant.LeafSecondColor!=PlantColors.NoColor)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Either a non-empty FlowerTimeList or a FlowerColor other than NoColor is enough. An
        /// empty list with NoColor gives Collapsed even when FlowerVisible is on.
        /// </summary>
        public System.Windows.Visibility Flowers
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.FlowerVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.FlowerVisible && (ContentPlant.FlowerTimeList.Count > 0 || ContentPlant.FlowerColor!=PlantColors.NoColor)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Follows the same rule as Flowers, applied to the fruit times and fruit colour under
        /// FruitVisible.
        /// </summary>
        public System.Windows.Visibility Fruits
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.FruitVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.FruitVisible && (ContentPlant.FruitTimeList.Count > 0 || ContentPlant.FruitColor!=PlantColors.NoColor)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Either end of the spacing range above zero is enough. For example, DistanceBetweenFrom 0
        /// and DistanceBetweenTo 30 gives Visible.
        /// </summary>
        public System.Windows.Visibility DistanceVisibility
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.DistanceVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.DistanceVisible && (ContentPlant.DistanceBetweenFrom>0 || ContentPlant.DistanceBetweenTo>0)) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// PlantShapes.None counts as no shape, which matches ShapeImage returning null for None.
        /// </summary>
        public System.Windows.Visibility ShapeVisibility
        {
            get
            {
			    if (ContentPlant == null && _configuration==null)
			    {
				    return Visibility.Visible;
			    }else if (ContentPlant==null && _configuration.ShapeVisible)return Visibility.Visible;
			    else if (ContentPlant==null) return Visibility.Collapsed;
			    else if (_configuration.ShapeVisible && ContentPlant.Shape!=PlantShapes.None) return Visibility.Visible; else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps the plant's shape to a packaged image resource through a pack URI and loads it with
        /// AdditionalTools.BitmapFromUri on every read. It ignores the configuration; whether the
        /// image is shown is left to ShapeVisibility. Each image file name differs from its enum
        /// member's name, so the pairs must be kept aligned by hand.
        /// </summary>
        public ImageSource ShapeImage
        {
            get
            {
			    // This if has no braces and governs only the switch, so a null plant falls
			    // straight through to the final return null.
			    if (ContentPlant!=null)
			    switch(ContentPlant.Shape)
			    {
				    case PlantShapes.None: return null;
				    case PlantShapes.Climbing: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/VinedShape.png"));
				    case PlantShapes.Hanging: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/CryingShape.png"));
				    case PlantShapes.Round: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/OvalShape.png"));
				    case PlantShapes.Creeping: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/ProcumbentShape.png"));
				    case PlantShapes.Column: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/ColumnShape.png"));
				    case PlantShapes.NarrowConical: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/NarrowConeShape.png"));
				    case PlantShapes.WideConical: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/WideConeShape.png"));
				    case PlantShapes.InverselyConical: return AdditionalTools.BitmapFromUri(new System.Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/ReverseConeShape.png"));
			    }
			    // Reached with no plant, or with a shape value that has no case above.
			    return null;
            }
        }

        /// <summary>
        /// These strings are the names handed to RaisePropertyChanged. Each must equal the name of
        /// the property it refreshes, or bindings to that property never update.
        /// </summary>
        public const string ShapeVisibilityProperty = "ShapeVisibility";
        public const string ShapeImageProperty = "ShapeImage";
        public const string EvergreenProperty = "Evergreen";
        public const string Size10YProperty = "Size10Y";
        public const string SizeTillProperty = "SizeTill";
        public const string FullSunProperty = "FullSun";
        public const string HalfSunProperty = "HalfSun";
        public const string ShadedProperty = "Shaded";
        public const string SemiSourProperty = "SemiSour";
        public const string MildProperty = "Mild";
        public const string RuleProperty = "Rule";
        public const string TolerantProperty = "Tolerant";
        public const string SourProperty = "Sour";
        public const string FlowersProperty = "Flowers";
        public const string LeafColorVisibleProperty = "LeafColorVisible";
        public const string FruitsProperty = "Fruits";
        /// <summary>
        /// This names DistanceVisibility, not Distance. Raising it refreshes the icon's visibility,
        /// and the Distance value itself has no notification here.
        /// </summary>
        public const string DistanceProperty = "DistanceVisibility";
        public const string NumOnSqrProperty = "NumOnSqr";
        public const string ContentPlantProperty = "ContentPlant";
        public const string SizeProperty = "Size";
        public const string ConfigurationProperty = "Configuration";
        public const string DryProperty = "Dry";
        public const string WetProperty = "Wet";
        public const string VeryWetProperty = "VeryWet";
        public const string FloodedProperty = "Flooded";

        private Plant contentPlant;
        /// <summary>
        /// Read directly by every visibility getter. It is assigned only through the Configuration
        /// setter.
        /// </summary>
        private ImageDescriptionConfiguration _configuration;
        public Plant ContentPlant
        {
            get { return contentPlant; }
            // Raises every derived property after storing the value, because the getters compute
            // from contentPlant and would otherwise go stale in the view. There is no equality
            // check, so assigning the same plant again raises everything again.
            set
            {
                contentPlant = value;
                RaisePropertyChanged(ContentPlantProperty);
                RaisePropertyChanged(EvergreenProperty);
                RaisePropertyChanged(Size10YProperty);
                RaisePropertyChanged(SizeTillProperty); 
                RaisePropertyChanged(FullSunProperty); 
                RaisePropertyChanged(LeafColorVisibleProperty);
                RaisePropertyChanged(HalfSunProperty); 
                RaisePropertyChanged(ShadedProperty); 
                RaisePropertyChanged(SemiSourProperty); 
                RaisePropertyChanged(MildProperty); 
                RaisePropertyChanged(RuleProperty); 
                RaisePropertyChanged(TolerantProperty); 
                RaisePropertyChanged(SourProperty); 
                RaisePropertyChanged(FlowersProperty); 
                RaisePropertyChanged(FruitsProperty);
                RaisePropertyChanged(DistanceProperty);
                RaisePropertyChanged(NumOnSqrProperty);
                RaisePropertyChanged(ContentPlantProperty);
                RaisePropertyChanged(ConfigurationProperty);
                RaisePropertyChanged(DryProperty);
                RaisePropertyChanged(WetProperty);
                RaisePropertyChanged(VeryWetProperty);
                RaisePropertyChanged(FloodedProperty);
                RaisePropertyChanged(ShapeVisibilityProperty);
                RaisePropertyChanged(ShapeImageProperty);
            }
        }

        private double distance=0.0;
        /// <summary>
        /// Sets the left margin of each element currently in ImagesList to this value, leaving the
        /// other sides at 0. Elements added afterwards keep their own margin until Distance is set
        /// again.
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set
            {
                // Margins are applied before the field is stored, using the incoming value as it
                // is, with no range check.
                foreach(FrameworkElement element in ImagesList)
                    element.Margin=new Thickness(value,0,0,0);
                distance = value;
            }
        }
        private uint size;

        /// <summary>
        /// Clamps the value to the range 1 to 40, then sets each element's height to three times
        /// that. For example, 0 becomes 1 with height 3, 12 gives height 36, and 100 becomes 40
        /// with height 120.
        /// </summary>
        public uint Size
        {
            get
            {
                return size;
            }
            set
            {
                uint sizens=value;
                // Because the type is uint, the only value below 1 is 0.
                if (value < 1) sizens=1;
                if (value > 40) sizens = 40;
                foreach (FrameworkElement element in ImagesList)
                {
                    element.Height=3*sizens;
                }
                // The clamped value is the one stored and reported, so reading Size can differ
                // from what was assigned.
                size = sizens;
                RaisePropertyChanged(SizeProperty);
            }
        }

        /// <summary>
        /// The value must not be null, because a handler is attached to it straight away. This
        /// setter attaches a new handler each time it runs and detaches none. Assigning raises
        /// nothing and does not sync Size; both happen only once the configuration reports a
        /// change.
        /// </summary>
        public ImageDescriptionConfiguration Configuration
        {
            get { return _configuration; }
            set
            {
                _configuration = value;
                // Runs for every property change the configuration reports. It raises only the
                // icon groups tied to the changed flag, but raises some names unconditionally.
                _configuration.PropertyChanged += (s, args) =>
                                                      {
                                                          RaisePropertyChanged(ContentPlantProperty);
                                                          // These literals are compared with the
                                                          // configuration's property names.
                                                          // LeafColorVisibleProperty works here only because
                                                          // its text equals the configuration's
                                                          // LeafColorVisible property name.
                                                          if (args.PropertyName == "EverGreenVisible") RaisePropertyChanged(EvergreenProperty);
                                                          if (args.PropertyName == "Size10YVisible") RaisePropertyChanged(Size10YProperty);
                                                          if (args.PropertyName == "SizeTillVisible") RaisePropertyChanged(SizeTillProperty);
                                                          if (args.PropertyName == LeafColorVisibleProperty) RaisePropertyChanged(LeafColorVisibleProperty);
                                                          // One configuration flag controls all three position
                                                          // icons, so all three are refreshed together.
                                                          if (args.PropertyName == "PositionVisible")
                                                          {
                                                              RaisePropertyChanged(FullSunProperty);
                                                              RaisePropertyChanged(HalfSunProperty);
                                                              RaisePropertyChanged(ShadedProperty);
                                                          }
                                                          // SoilPhVisible drives all five soil icons,
                                                          // including Rule.
                                                          if (args.PropertyName == "SoilPhVisible")
                                                          {
                                                              RaisePropertyChanged(SemiSourProperty);
                                                              RaisePropertyChanged(MildProperty);
                                                              RaisePropertyChanged(RuleProperty);
                                                              RaisePropertyChanged(TolerantProperty);
                                                              RaisePropertyChanged(SourProperty);
                                                          }
                                                          if (args.PropertyName == "FlowerVisible") RaisePropertyChanged(FlowersProperty);
                                                          if (args.PropertyName == "FruitVisible") RaisePropertyChanged(FruitsProperty);
                                                          if (args.PropertyName == "DistanceVisible") RaisePropertyChanged(DistanceProperty);
                                                          if (args.PropertyName == "ShapeVisible") RaisePropertyChanged(ShapeVisibilityProperty);
                                                          // The wetness icons and the remaining names are
                                                          // raised on every configuration change, whatever
                                                          // property changed.
                                                          RaisePropertyChanged(DryProperty);
                                                          RaisePropertyChanged(WetProperty);
                                                          RaisePropertyChanged(VeryWetProperty);
                                                          RaisePropertyChanged(FloodedProperty);
                                                          RaisePropertyChanged(NumOnSqrProperty);
                                                          RaisePropertyChanged(ContentPlantProperty);
                                                          RaisePropertyChanged(ConfigurationProperty);
                                                          // Syncs the configuration's size through the Size
                                                          // setter, so it is clamped and pushed onto the
                                                          // elements. For example, a configuration Size of 50
                                                          // is stored as 40; the next change still sees 50
                                                          // against 40 and assigns again, with the same
                                                          // result.
                                                          if (_configuration.Size != size) Size = _configuration.Size;
                                                      };
            }
        }

        /// <summary>
        /// Filled by the code that builds the view. Distance and Size act only on the elements it
        /// holds at the moment they are set.
        /// </summary>
        public List<FrameworkElement> ImagesList=new List<FrameworkElement>();
    }
}
