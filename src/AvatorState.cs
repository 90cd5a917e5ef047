/*
 * Enum of four states, Start, Clear, Fail and Idle, numbered 0 to 3.
 */
using UnityEngine;

public enum AvatorState
{
    Start,
    Clear,
    Fail,
    Idle,
}
