// The car a player drives. Offroad cars share the number of the cup that unlocks them
// (TimeTrialConfig locks car i with cup i; ChampionshipMenu pairs each car with its difficulty),
// F1 cars are the index of the hovered car button, rally cars are the car selector's
// scroll index + 6 and NASCAR cars the scroll index + 13 (CarSelector). For rally and NASCAR,
// ToString() is the CarController.idCarName of the prefab to drive (GameplayManager);
// rally cars 3..6 are the ones unlocked by the save keys "Corsa", "Renault", "BMW", "Sport".
public enum CarType
{
    Jeep,
    Land,
    Buggy,
    MonsterTruck,
    Speedy,

    Black = 0,
    Blue = 1,

    Rally1 = 6,
    Rally2,
    Rally3,
    Corsa,
    Renault,
    BMW,
    Sport,

    Nascar1 = 13,
    Nascar2,
    Nascar3,
    Nascar4,
    Nascar5,
    Nascar6,
    Nascar7
}
