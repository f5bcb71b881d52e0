/*
 * Ally tab that uses the shared segment setup and visibility toggling unchanged.
 */
using UnityEngine;

public class AllyTabManager : ChildTabManagerBase 
{

}
