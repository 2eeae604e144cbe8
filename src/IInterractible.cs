using UnityEngine;
using System;

/// <summary>
/// Something the player can touch in the street game.
/// </summary>
public interface IInterractible
{
    event Action<IInterractible> OnDeath;

    GameObject ReturnGameObject();
}
