/*
 * Two empty MonoBehaviour classes with no fields or methods.
 */
using UnityEngine;

public class WW_Learning_Manager_Horizontal : MonoBehaviour {

}

public class WW_Learning_Manager_Horizontal_ScaledUp : MonoBehaviour {

}
