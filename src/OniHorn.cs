/*
 * Armor subclass that declares no members, so all its behaviour comes from Armor.
 */
using UnityEngine;

public class OniHorn : Armor
{
}
