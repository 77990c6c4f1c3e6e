/*
 * An empty PropertyAttribute, usable as a marker on serialized fields.
 */
using UnityEngine;

public class SpineAtlasRegion : PropertyAttribute {}
