/*
 * Declares an empty MonoBehaviour component that has no fields or behaviour.
 */
using UnityEngine;

public class UnionPayEventListener : MonoBehaviour
{
}
