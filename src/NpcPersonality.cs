/*
 * Holds a name plus a string-keyed table of integer skill points.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcPersonality {

    public string name;
    public Dictionary<string, int> skillPoints = new Dictionary<string, int>();

}
