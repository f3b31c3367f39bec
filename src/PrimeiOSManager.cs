/*
 * Adds no member of its own and uses AbsPrimeManager's behaviour unchanged.
 */
using UnityEngine;

public class PrimeiOSManager : AbsPrimeManager
{
}
