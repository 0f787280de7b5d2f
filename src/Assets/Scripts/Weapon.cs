/*
 * Serializable weapon stats; speed is used as the attack window in seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon
{
    public int damage;
    public float speed;
    public string name;
}
