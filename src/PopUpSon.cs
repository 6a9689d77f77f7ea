/*
 * Declares a PopUpGeneric subtype that adds no members of its own.
 */
using UnityEngine;

public class PopUpSon : PopUpGeneric {

}
