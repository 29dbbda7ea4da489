/// <summary>
/// Names the parts of a bobblehead figure, numbered 0 to 15, where Hair is a second name for
/// HairStyle's value.
/// </summary>
public enum BobbleheadComponentType
{
    Body,
    Head,
    Nose,
    EarLeft,
    EarRight,
    EyeLeft,
    EyeRight,
    Mouth,
    Glasses,
    HairStyle,
    Hair = HairStyle,
    EyeBrowLeft,
    EyeBrowRight,
    FacialHair,
    Hat,
    Prop,
    Texture
}

/// <summary>
/// Names eight colour slots, 0 to 7, with COUNT equal to 8.
/// </summary>
public enum BobbleheadColorID
{
    Hair,
    FacialHair,
    Skin,
    Shirt,
    Jacket,
    Accessory,
    Pants,
    Shoes,
    COUNT
}
