/*
 * Empty abstract base for board cell contents such as PlayerTile.
 */
using UnityEngine;

public abstract class Tile { }
