/*
 * Serializable plain data records, each enemy holding its appearance time, height, behavior flags,
 * hit points and speed, gathered into one list by a wrapper class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EnemyJson
{
    public string resource_name;
    public string type;
    public float time_to_appear;
    public string enemy_height_type;
    public float enemy_height;
    public bool enemy_does_shoot;
    public bool enemy_does_hop;
    public bool enemy_does_stop;
    public bool enemy_does_teleport;
    public int enemy_hp;
    public int enemy_speed;
}

[Serializable]
public class EnemyList
{
    public List<EnemyJson> enemies;
}
