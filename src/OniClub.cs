/*
 * Shild subclass that adds no members of its own, so it behaves exactly like Shild.
 */
using UnityEngine;

public class OniClub : Shild
{
}
