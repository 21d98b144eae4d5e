/*
 * Declares two enums: win condition kinds and vehicle kinds.
 */
using UnityEngine;

public enum eWinCriterion { none, endOfTrack, lastDrive, killTarget, raceTarget, speed, frenzy };
public enum eVehicleType { player, ai, aiPolice, obstacle };
