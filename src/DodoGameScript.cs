/*
 * Empty BaseMonoBehaviour subclass that adds no fields or behaviour.
 */
using UnityEngine;
using TELVOVIO.Engine;

public class DodoGameScript : BaseMonoBehaviour
{

}
