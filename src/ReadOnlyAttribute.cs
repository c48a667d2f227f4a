/*
 * Empty PropertyAttribute used only as a marker that editor property drawers can match.
 */
using UnityEngine;
public class ReadOnlyAttribute : PropertyAttribute
{
}
