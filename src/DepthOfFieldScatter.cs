/*
 * Declares a bare component type that holds only an internal enabled flag.
 */
using UnityEngine;


class DepthOfFieldScatter : Component
{
    internal bool enabled;
}
