/*
 * Groups three public BossesItem references and has no behaviour of its own.
 */
using UnityEngine;

public class BossesContainer : MonoBehaviour
{
    public BossesItem item1;
    public BossesItem item2;
    public BossesItem item3;
}
