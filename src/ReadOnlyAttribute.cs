/*
 * A marker attribute for inspector fields; it carries no data or behavior of its own.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {
}
