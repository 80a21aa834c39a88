/*
 * Declares a class with no members, so it holds no state and no behaviour.
 */
using UnityEngine;

public class GeneralSharingiOSBridge
{
}
