/*
 * The game's shared settings array (not System.Environment, which game files must name in full):
 * float values at fixed addresses, see ModSettings. Setting a value runs the callbacks registered
 * for its address.
 */
using System;
using System.Collections.Generic;

public static class Environment
{
    public static float[] array1D = new float[ModSettings.ADDRESS_COUNT];
    public static Dictionary<int, Action> callbacks = new Dictionary<int, Action>();

    public static float Array1DGet(int address)
    {
        return array1D[address];
    }

    public static void Array1DSet(int address, float value)
    {
        array1D[address] = value;

        if (callbacks.TryGetValue(address, out Action callback))
            callback?.Invoke();
    }

    public static void RegisterCallback(int address, Action callback)
    {
        callbacks.TryGetValue(address, out Action existing);
        callbacks[address] = existing + callback;
    }
}
