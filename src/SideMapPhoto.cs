/*
 * Side-map photo type that adds nothing to HorizontalPhoto.
 */
using UnityEngine;

public class SideMapPhoto : HorizontalPhoto {
}
