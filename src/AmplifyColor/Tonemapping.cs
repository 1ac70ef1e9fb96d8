/*
 * Four tonemapping choices, Disabled through FilmicACES, in the AmplifyColor namespace.
 */
using UnityEngine;

namespace AmplifyColor
{
    public enum Tonemapping
    {
        Disabled,
        Photographic,
        FilmicHable,
        FilmicACES
    }
}
