// Stand-in for the brawler game's player character (CC) and its held item kinds (Globals): money, the
// special meter and its maximum, move speed, the held item and the knockback state, advanced each tick.
using System;
using System.Runtime.CompilerServices;
using Globals;
using Tools.BinaryRollback;
using UnityEngine;

namespace Globals
{
    public enum ItemType { None, Bat }
}

namespace CC
{
    public class PlayerCharacter : MonoBehaviour
    {
        public const int KnockbackTicks = 30;
        public const float KnockbackSpeed = 6f;

        public int money;
        public float special;
        public float specialMax = 100f;
        public float moveSpeed = 3f;
        public float speedMultiplier = 1f;
        public Vector3 moveInput;
        public float facing = 1f;
        public ItemType heldItem;
        public int knockbackTicks;

        public bool isKnockedBack => knockbackTicks > 0;

        public void AddMoney(int amount)
        {
            money = Math.Max(0, money + amount);
            Console.WriteLine("[brawler] money: $" + money);
        }

        public void SetSpecial(float value)
        {
            special = Mathf.Clamp(value, 0f, specialMax);
            Console.WriteLine("[brawler] special: " + special + "/" + specialMax);
        }

        public void Knockback()
        {
            knockbackTicks = KnockbackTicks;
            Console.WriteLine("[brawler] player knocked back");
        }

        public void DropItem()
        {
            if (heldItem == ItemType.None) return;
            Console.WriteLine("[brawler] player drops " + heldItem);
            heldItem = ItemType.None;
        }

        /// <summary>One tick: a knocked-back player slides back against its facing, otherwise it moves by its input.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateSimulation(SimulationIteration iteration)
        {
            if (knockbackTicks > 0)
            {
                knockbackTicks--;
                transform.position += new Vector3(-facing * KnockbackSpeed * Time.deltaTime, 0f, 0f);
                return;
            }
            transform.position += moveInput * (moveSpeed * speedMultiplier * Time.deltaTime);
        }
    }
}
