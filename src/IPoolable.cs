/*
 * Hooks a pool calls when an object is taken out and returned.
 */
using UnityEngine;

public interface IPoolable
{
    void OnGet();
    void OnPut();
}
