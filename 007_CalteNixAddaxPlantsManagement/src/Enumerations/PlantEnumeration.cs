using System;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.PlantsManagement.Enumerations
{
    /// <summary>
    /// The plant shapes. The first char reprensent the abbreviation of the shape.
    /// </summary>
    public enum PlantShapes
    {
        /// <summary>
        /// Irregular shape - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Irregular")]
        Irregular = 0,
        /// <summary>
        /// Narrow conical shape (Sugar loaf) - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_NarrowConical")]
        NarrowConical = 1,
        /// <summary>
        /// Wide conical shape (Round headed) - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_WideConical")]
        WideConical = 2,
        /// <summary>
        /// Inversely conical shape (funnelled) - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_InverselyConical")]
        InverselyConical = 3,
        /// <summary>
        /// Column shape - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Column")]
        Column = 4,
        /// <summary>
        /// Climbing (or growing) - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Climbing")]
        Climbing = 5,
        /// <summary>
        /// Creeping - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Creeping")]
        Creeping = 6,
        /// <summary>
        /// Round shape - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Round")]
        Round = 7,
        /// <summary>
        /// Hanging - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_Hanging")]
        Hanging = 8,
        /// <summary>
        /// No shape - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantShapes_None")]
        None = 100
    }
    /// <summary>
    /// The plant types. The first char reprensent the abbreviation of the type.
    /// </summary>
    public enum PlantTypes
    {        
        /// <summary>
        /// Show all plant types.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_ShowAll")]
        ShowAll = -1, 
        /// <summary>
        /// Coniferus - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Coniferus")]
        Coniferus = 0,
        /// <summary>
        /// Coniferus Grafted - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_ConiferousGrafted")]
        ConiferousGrafted = 1,
        /// <summary>
        /// Leafy - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Leafy")]
        Leafy = 2,
        /// <summary>
        /// Grass - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Grass")]
        Grass = 3,
        /// <summary>
        /// Perennial - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Perennial")]
        Perennial = 4,
        /// <summary>
        /// Herb - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Herb")]
        Herb = 5,
        /// <summary>
        /// Ericaceous - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Ericaceous")]
        Ericaceous = 6,
        /// <summary>
        /// Climber - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Climber")]
        Climber = 7,
        /// <summary>
        /// Fruity - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Fruity")]
        Fruity = 8,
        /// <summary>
        /// Rose - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantTypes_Rose")]
        Rose = 9
    }
    /// <summary>
    /// The plant colors.
    /// </summary>
    public enum PlantColors
    {   
        /// <summary>
        /// No color - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_NoColor")]
        NoColor = 0,
        /// <summary>
        /// White - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_White")]
        White = 1,
        /// <summary>
        /// Creme - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Creme")]
        Creme = 2,
        /// <summary>
        /// Yellow - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Yellow")]
        Yellow = 3,
        /// <summary>
        /// Orange - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Orange")]
        Orange = 4,
        /// <summary>
        /// Red - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Red")]
        Red = 5,
        /// <summary>
        /// Brown - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Brown")]
        Brown = 6,
        /// <summary>
        /// Pink - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Pink")]
        Pink = 7,
        /// <summary>
        /// Violet - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Violet")]
        Violet = 8,
        /// <summary>
        /// Blue - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Blue")]
        Blue = 9,
        /// <summary>
        /// Navy blue - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_NavyBlue")]
        NavyBlue = 10,
        /// <summary>
        /// Green - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Green")]
        Green = 11,
        /// <summary>
        /// Black - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantColors_Black")]
        Black = 12
    }

    /// <summary>
    /// The plant positions. 
    /// </summary>
    public enum PlantPositions
    {    
        /// <summary>
        /// Full sun - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantPositions_FullSun")]
        FullSun = 1,
        /// <summary>
        /// Half sun - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantPositions_HalfSun")]
        HalfSun = 2,
        /// <summary>
        /// Shaded - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "PlantPositions_Shaded")]
        Shaded = 3
    }

    /// <summary>
    /// The plant soil wetness. 
    /// </summary>
    public enum SoilWetness
    {
        /// <summary>
        /// None - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilWetness_None")]
        None = 0,
        /// <summary>
        /// Tolerates dry - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilWetness_ToleratesDry")]
        ToleratesDry = 1,
        /// <summary>
        /// Tolerates flooding - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilWetnesss_ToleratesFlooded")]
        ToleratesFlooding = 2,
        /// <summary>
        /// Tolerates very wet - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilWetness_ToleratesVeryWet")]
        ToleratesVeryWet = 3,
        /// <summary>
        /// Tolerates wet - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilWetness_ToleratesWet")]
        ToleratesWet = 4,
    }

    /// <summary>
    /// The soil type. 
    /// </summary>
    public enum SoilTypes
    {
        /// <summary>
        /// Sour soil - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilTypes_Sour")]
        Sour = 1,
        /// <summary>
        /// Semi sour soil - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilTypes_SemiSour")]
        SemiSour = 2,
        /// <summary>
        /// Mild soil - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilTypes_Mild")]
        Mild = 3,
        /// <summary>
        /// Alkaline soil - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilTypes_Alkaline")]
        Alkaline = 4,
        /// <summary>
        /// Tolerating - When localizing the enumeration. Do not change enumeration name.
        /// </summary>
        [LocalizedDescription(typeof(PlantEnumerationStrings), "SoilTypes_Tolerant")]
        Tolerant = 5
    }

}
