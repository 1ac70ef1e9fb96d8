/*
 * A component that stores a public integer length for its prefab.
 */
using UnityEngine;

public class PrefabSize : MonoBehaviour {

    public int length ;

}
