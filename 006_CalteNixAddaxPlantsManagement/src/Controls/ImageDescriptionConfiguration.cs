namespace CalteNix.Addax.PlantsManagement.Controls
{
    using CalteNix.Addax.Entities;

    /// <summary>
    /// The image description configuration.
    /// </summary>
    public class ImageDescriptionConfiguration : NotifyObjectBase
    {
        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy wszystkie elementy mają być widoczne
        /// </summary>
        public const string AllVisibleProperty = "AllVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element informujący o rozmiarze rośliny przy 10 latach ma być widoczny
        /// </summary>
        public const string Size10YVisibleProperty = "Size10YVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element informujący o rozmiarze rośliny powyżej 10 lat ma być widoczny
        /// </summary>
        public const string SizeTillVisibleProperty = "SizeTillVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element rozróżniający rozmiary jak rozmiar powyżej 10 lat jest nieznany powinien być widoczny
        /// </summary>
        public const string TillIfNo10YProperty = "TillIfNo10Y";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element informujący o tym czy roślina jest zimzielona czy też nie ma być widoczny
        /// </summary>
        public const string EverGreenVisibleProperty = "EverGreenVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający wymagania glebowe wraz z pH ma być widoczny
        /// </summary>
        public const string SoilPhVisibleProperty = "SoilPhVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o kwiatach ma być widoczny
        /// </summary>
        public const string FlowerVisibleProperty = "FlowerVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o owocach ma być widoczny
        /// </summary>
        public const string FruitVisibleProperty = "FruitVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje na temat koloru liści ma być widoczny.
        /// </summary>
        public const string LeafColorVisibleProperty = "LeafColorVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o rozstawie roślin ma być widoczny
        /// </summary>
        public const string DistanceVisibleProperty = "DistanceVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o przeznaczeniu rośliny w ogrodzie ma być widoczny (cień, słońce, rabata itp.)
        /// </summary>
        public const string PositionVisibleProperty = "PositionVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o kształcie rośliny ma być widoczny
        /// </summary>
        public const string ShapeVisibleProperty = "ShapeVisible";

        /// <summary>
        /// Nazwa właściwości, której zmiana stanu wskazuje czy element przedstawiający informacje o wilgotności podłoża ma być widoczny
        /// </summary>
        public const string WetnessVisibleProperty = "WetnessVisible";

        /// <summary>
        /// Nazwa właściwości określającej rozmiar kontrolki. Służy raczej do ustalania proporcji kontrolki niż samego rozmiaru. 
        /// </summary>
        public const string SizeProperty = "Size";

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy widoczne mają być wszystkie elementy
        /// </summary>
        private bool allVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element informujący o rozmiarze rośliny przy 10 latach ma być wyświetlany
        /// </summary>
        private bool size10YVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element informujący o rozmiarze rośliny powyżej 10 lat ma być widoczny
        /// </summary>
        private bool sizeTillVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element rozróżniający rozmiary jak rozmiar powyżej 10 lat jest nieznany powinien być widoczny
        /// </summary>
        private bool tillIfNo10Y;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element informujący o tym czy roślina jest zimzielona czy też nie ma być widoczny
        /// </summary>
        private bool everGreenVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający wymagania glebowe wraz z pH ma być widoczny
        /// </summary>
        private bool soilPhVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o kwiatach ma być widoczny
        /// </summary>
        private bool flowerVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o owocach ma być widoczny
        /// </summary>
        private bool fruitVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o rozstawie roślin ma być widoczny
        /// </summary>
        private bool distanceVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o przeznaczeniu rośliny w ogrodzie ma być widoczny (cień, słońce, rabata itp.)
        /// </summary>
        private bool positionVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o keształcie rośliny
        /// </summary>
        private bool shapeVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o wilgotności podłoża ma być widoczny
        /// </summary>
        private bool wetnessVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o tym czy element przedstawiający informacje o kolorze liści rośliny
        /// </summary>
        private bool leafColorVisible;

        /// <summary>
        /// Pole używane do przechowania informacji o rozmiarze kontrolki. Służy raczej do ustalania proporcji kontrolki niż samego rozmiaru.
        /// </summary>
        private uint size;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ImageDescriptionConfiguration()
        {
            // The default size is 16; it sets the control's proportions rather than its exact
            // pixel size.
            this.Size = 16;
        }

        /// <summary>
        /// Gets or sets właściwość AllVisible
        /// </summary>
        public bool AllVisible
        {
            get
            {
                return this.allVisible;
            }

            set
            {
                // Each setter below also raises its own event, so every property reports the
                // change twice. When value is false, each setter also clears allVisible again and
                // raises AllVisible once more.
                this.allVisible = value;
                this.RaisePropertyChanged(AllVisibleProperty);
                this.Size10YVisible = value;
                this.RaisePropertyChanged(Size10YVisibleProperty);
                this.SizeTillVisible = value;
                this.RaisePropertyChanged(SizeTillVisibleProperty);
                this.TillIfNo10Y = value;
                this.RaisePropertyChanged(TillIfNo10YProperty);
                this.EverGreenVisible = value;
                // The two event names here are swapped compared with the assignments around them,
                // but both events are raised, so listeners still receive both.
                this.RaisePropertyChanged(LeafColorVisibleProperty);
                this.LeafColorVisible = value;
                this.RaisePropertyChanged(EverGreenVisibleProperty);
                this.SoilPhVisible = value;
                this.RaisePropertyChanged(SoilPhVisibleProperty);
                this.FlowerVisible = value;
                this.RaisePropertyChanged(FlowerVisibleProperty);
                this.FruitVisible = value;
                this.RaisePropertyChanged(FruitVisibleProperty);
                this.DistanceVisible = value;
                this.RaisePropertyChanged(DistanceVisibleProperty);
                this.PositionVisible = value;
                this.RaisePropertyChanged(PositionVisibleProperty);
                // ShapeVisible does not clear allVisible when it is set to false, unlike the other
                // flags.
                this.ShapeVisible = value;
                this.RaisePropertyChanged(ShapeVisibleProperty);
                this.WetnessVisible = value;
                this.RaisePropertyChanged(WetnessVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość Size10YVisible
        /// </summary>
        public bool Size10YVisible
        {
            get
            {
                return this.size10YVisible;
            }

            set
            {
                // Rule: turning this flag off turns AllVisible off, but turning it on never turns
                // AllVisible back on.
                this.size10YVisible = value;
                this.RaisePropertyChanged(Size10YVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość SizeTillVisible
        /// </summary>
        public bool SizeTillVisible
        {
            get
            {
                return this.sizeTillVisible;
            }

            set
            {
                this.sizeTillVisible = value;
                this.RaisePropertyChanged(SizeTillVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość TillIfNo10Y
        /// </summary>
        public bool TillIfNo10Y
        {
            get
            {
                return this.tillIfNo10Y;
            }

            set
            {
                this.tillIfNo10Y = value;
                this.RaisePropertyChanged(TillIfNo10YProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość WetnessVisible
        /// </summary>
        public bool WetnessVisible
        {
            get
            {
                return this.wetnessVisible;
            }

            set
            {
                this.wetnessVisible = value;
                this.RaisePropertyChanged(WetnessVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość EverGreenVisible
        /// </summary>
        public bool EverGreenVisible
        {
            get
            {
                return this.everGreenVisible;
            }

            set
            {
                this.everGreenVisible = value;
                this.RaisePropertyChanged(EverGreenVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość SoilPhVisible
        /// </summary>
        public bool SoilPhVisible
        {
            get
            {
                return this.soilPhVisible;
            }

            set
            {
                this.soilPhVisible = value;
                this.RaisePropertyChanged(SoilPhVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość FlowerVisible
        /// </summary>
        public bool FlowerVisible
        {
            get
            {
                return this.flowerVisible;
            }

            set
            {
                this.flowerVisible = value;
                this.RaisePropertyChanged(FlowerVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość LeafColorVisible
        /// </summary>
        public bool LeafColorVisible
        {
            get
            {
                return this.leafColorVisible;
            }

            set
            {
                this.leafColorVisible = value;
                this.RaisePropertyChanged(LeafColorVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość FruitVisible
        /// </summary>
        public bool FruitVisible
        {
            get
            {
                return this.fruitVisible;
            }

            set
            {
                this.fruitVisible = value;
                this.RaisePropertyChanged(FruitVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość DistanceVisible
        /// </summary>
        public bool DistanceVisible
        {
            get
            {
                return this.distanceVisible;
            }

            set
            {
                this.distanceVisible = value;
                this.RaisePropertyChanged(DistanceVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość PositionVisible
        /// </summary>
        public bool PositionVisible
        {
            get
            {
                return this.positionVisible;
            }

            set
            {
                this.positionVisible = value;
                this.RaisePropertyChanged(PositionVisibleProperty);
                if (value)
                {
                    return;
                }

                this.allVisible = false;
                this.RaisePropertyChanged(AllVisibleProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość Size
        /// </summary>
        public uint Size
        {
            get
            {
                return this.size;
            }

            set
            {
                // Any value is accepted and raises the change event; zero is not rejected here.
                this.size = value;
                this.RaisePropertyChanged(SizeProperty);
            }
        }

        /// <summary>
        /// Gets or sets właściwość ShapeVisible
        /// </summary>
        public bool ShapeVisible
        {
            get
            {
                return this.shapeVisible;
            }

            set
            {
                // This flag is left out of the AllVisible rule: hiding the shape leaves AllVisible
                // unchanged.
                this.shapeVisible = value;
                this.RaisePropertyChanged(ShapeVisibleProperty);
            }
        }
    }
}
