/*
 * Holds a Font asset assigned on the component.
 */
using UnityEngine;

class FontHolder : MonoBehaviour
{
    public Font Font;
}
