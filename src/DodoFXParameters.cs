/*
 * Holds effect prefabs in one ScriptableObject asset: dodo runs, auras, hits and landings, mole
 * digging, projectile hits, item sparkles, enemy deaths, and egg and feather pickups.
 * Dodo_SpartanHit and Enemy_Die are arrays, and Dodo_TopGunPosition is a position stored beside
 * Dodo_TopGun.
 */
using UnityEngine;

public class DodoFXParameters : ScriptableObject
{
    public GameObject Dodo_Run;
    public GameObject Dodo_RunMexican;
    public GameObject[] Dodo_SpartanHit;
    public GameObject Dodo_SpartanAura;
    public GameObject Dodo_IndianaAura;
    public GameObject Dodo_TopGun;
    public Vector3 Dodo_TopGunPosition;
    public GameObject Dodo_BoosterEgg;
    public GameObject Dodo_HitCol;
    public GameObject Dodo_HitGround;
    public GameObject Dodo_HitGround_02;
    public GameObject Mole_DigOut;
    public GameObject Mole_DigOutRock;

    public GameObject Projectile_Hit;

    public GameObject Item_Sparkle;

    public GameObject[] Enemy_Die;
    public GameObject Bee_Die;

    public GameObject EggGoldChange;
    public GameObject EggGoldPick;
    public GameObject FeatherPick;
}
