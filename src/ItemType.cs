/// <summary>
/// What a street game event counts: pickups, props, people and animals. TaskController.IncrementItem maps each to its counter.
/// </summary>
public enum ItemType
{
    Barrel, Bazooka, BazookaFire, BazookaKill, Bench, Bicers, Bin, Bottle, Box,
    Building, Cat, Cloun, Coin, CopCar, Dog, EatAnimal, EatHumen, Emo, Fence, FuelAutomat, Geek, Godzila,
    HealthPack, Hezlong, Hippy, Horse, Hudrant, Kingkong, Klumba, Lamp, Man, Mankik, MillitariCar,
    Mushroom, Nadgrob, Old, Peeing, Pole, Pozarn, Roker, Svetofor, Woman, Worker, Zombi, Zontik
}
