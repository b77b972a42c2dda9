/*
 * Each member names a package that embedded files can be tagged with through EmbeddedFile.Types,
 * and that IntegratedPackages keys its entries by.
 */
namespace UpdateManager
{
    /// <summary>
    /// The product itself and each package that the embedded files belong to.
    /// </summary>
    enum EmbeddedType
    {
        /// <summary>
        /// The first member, value 0, is what an unassigned EmbeddedType holds.
        /// </summary>
        BRIVERIA,
        Installer1,
        Installer2,
        Transition,
        Package,
        Config,
        ImageBasic,
        ImageEvent,
        ImageISit,
        ImageIStand,
        ImageRSit,
        ImageRStand,
        ImageFNewYear,
        ImageStatic,
        SoundAlarm,
        ImageFLantern,
        ImageSimple,
        ImageWalkAround,
        ImageFLabor,
        ImageFChildren,
        ImageFDragonBoat,
        ImageFChineseValentines,
        ImageFMoon,
        MemeGenerator,
        ImageFeed,
        SpotDifference,
        ImageGame,
        SpotDifference2,
        ImageWhackAMole,
        Character,
        RogMessageService,
        ImageISomething
    }
}
