/*
 * Two grid kinds: GRID_ITEM is 0 and GRID_WEAPON is 1.
 */
using UnityEngine;

public enum GridType
{
  GRID_ITEM = 0,
  GRID_WEAPON
};
