/*
 * An empty class: no fields, no behaviour, only a parameterless constructor.
 */
using UnityEngine;

public class Null
{
    public Null() { }
}
