/*
 * Component holding one assignable GameObject reference, getPosition, for other code to read.
 */
using UnityEngine;

public class GetRevivePosition : MonoBehaviour 
{
    public GameObject getPosition;
}
