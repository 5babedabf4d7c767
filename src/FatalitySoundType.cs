/// <summary>
/// One sound per fatality, named as GameSave names the fatality achievements.
/// </summary>
public enum FatalitySoundType
{
    Buletality,
    Plasmality,
    Bladeality,
    Sawality,
    Portality,
    Fireality,
    Rocketality,
    Blackholeality,
    Bombality,
    Lightningality,
    Gravitality,
    Maceality,
    Shurikenality,
    Piranhality,
    Shotgunality,
    Discality,
    Laserality,
    Fatality,
    Stakeality,
    Poisonality,
    Spikeality,
    Monstrality,
    Frozenality,
    Grenadality,
    Wallality,
    Springality,
    Crossbowality,
    Minality
}
