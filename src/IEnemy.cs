/*
 * Contract for enemies: health, speed, physics body, movement, damage.
 */
using UnityEngine;

interface IEnemy
{
    int Health { get; }
    float Speed { get; }
    Rigidbody2D Body { get; }
    void Move();
    void TakeDamage();
}
