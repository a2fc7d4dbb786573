/*
 * A model object with no members of its own, so only ModelObject's behavior applies.
 */
using UnityEngine;

public class Shield : ModelObject
{

}
