/*
 * Declares a callback type with no parameters and no return value.
 */
using System;

namespace IceCreamDragon.support
{
    public delegate void Action();
}
