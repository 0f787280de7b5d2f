/*
 * Serializable name-and-amount pair that Unity can show in Inspectors.
 */
using System;
using UnityEngine;

[Serializable]
public class Collectable
{
    [SerializeField]
    private string name;
    [SerializeField]
    private int amount;
}
