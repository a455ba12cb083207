/*
 * Plain data holding a start and an end position; it has no behaviour.
 */
using UnityEngine;

public class IntroCameraMove
{
    public Vector3 StartPosition;
    public Vector3 EndPosition;
}
