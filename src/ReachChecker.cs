/*
 * Orders and filters battle targets held as GameObjects that carry an AbsSpineEntity component.
 * Attack ordering picks a comparer by the attacker's entity type: characters and pets rank
 * opponents by ascending local x, and enemies and bosses rank them by descending x. Both comparers
 * break ties by larger maxLife and then by smaller lane. Heal ordering ranks targets by ascending
 * current life. The two Check methods scan a list and stop at the first target that is in reach
 * and passes the entity-state filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class ReachChecker
{
    /// <summary>
    /// Returns a new list and leaves the input list in its order. Entity types outside the four
    /// cases skip the switch, so their targets come back in input order.
    /// </summary>
    public static List<GameObject> GetAttackTarget(AbsSpineEntity.EntityType type, List<GameObject> baseList)
    {
        List<GameObject> objList = new List<GameObject>();
        List<AbsSpineEntity> entityList = new List<AbsSpineEntity>();

        foreach (GameObject target in baseList)
        {
            entityList.Add(target.GetComponent<AbsSpineEntity>());
        }

        switch (type)
        {
            case AbsSpineEntity.EntityType.CHARA:
                // Example: opponents at x = 4 and x = 1 come out as 1, then 4. List.Sort is not
                // stable, so entities equal on x, maxLife and lane may come out in either order.
                entityList.Sort(CompareEnemyEntity);
                break;

            case AbsSpineEntity.EntityType.PET:
                entityList.Sort(CompareEnemyEntity);
                break;

            case AbsSpineEntity.EntityType.ENEMY:
                // Example: characters at x = 4 and x = 1 come out as 4, then 1, so the highest x
                // is first.
                entityList.Sort(CompareCharaEntity);
                break;

            case AbsSpineEntity.EntityType.BOSS:
                entityList.Sort(CompareCharaEntity);
                break;
        }


        foreach (AbsSpineEntity entity in entityList)
        {
            objList.Add(entity.gameObject);
        }
        return objList;
    }

    public static List<GameObject> GetHealTarget(List<GameObject> baseList)
    {
        List<GameObject> objList = new List<GameObject>();
        // OrderBy is stable, so targets with equal life keep their input order; the lowest life
        // comes first.
        var sortedList = baseList.OrderBy(s => s.GetComponent<AbsSpineEntity>().GetLife());
        foreach (GameObject entity in sortedList)
        {
            objList.Add(entity);
        }
        return objList;
    }

    /// <summary>
    /// Returns true at the first target that is within heal reach, is not a pet, is neither knocked
    /// back nor dead, has CheckLessLife true and is not in the IsOnSkillNoLife state. No match, or
    /// an empty list, gives false.
    /// </summary>
    public static bool CheckHealExists(AbsSpineEntity current, bool isSkill, List<GameObject> baseList)
    {
        foreach (GameObject target in baseList)
        {
            if (current.CheckHealReach(target, isSkill))
            {
                AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
                if (entity.entity_type == AbsSpineEntity.EntityType.PET)
                {
                    continue;
                }

                if (entity.IsKnockBack())
                {
                    continue;
                }
                if (entity.IsDeath())
                {
                    continue;
                }
                if (entity.pData.CheckLessLife() && !entity.IsOnSkillNoLife())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true at the first target within reach that IsCanTarget accepts and that is not in
    /// the IsOnSkillNoLife state. No match, or an empty list, gives false.
    /// </summary>
    public static bool CheckAttackExists(AbsSpineEntity current, bool isSkill, List<GameObject> baseList)
    {
        foreach (GameObject target in baseList)
        {
            if (current.CheckReach(target, isSkill))
            {
                AbsSpineEntity entity = target.GetComponent<AbsSpineEntity>();
                if(entity.IsCanTarget() && !entity.IsOnSkillNoLife())
                {
                    return true;	
                }

            }
        }
        return false;
    }

    
    /// <summary>
    /// Comparison for List.Sort. It orders by ascending local x, then by larger maxLife first on
    /// equal x, then by smaller lane first on equal maxLife. It returns 0 only when all three
    /// match.
    /// </summary>
    private static int CompareEnemyEntity(AbsSpineEntity x, AbsSpineEntity y)
    {
        if (x.gameObject.transform.localPosition.x > y.gameObject.transform.localPosition.x)
        {
            return 1;
        }
        else if (x.gameObject.transform.localPosition.x < y.gameObject.transform.localPosition.x)
        {
            return -1;
        }
        else
        {
            // Tie on x: the larger maxLife sorts earlier, e.g. 500 before 300.
            if (x.pData.maxLife > y.pData.maxLife)
            {
                return -1;
            }
            else if (x.pData.maxLife < y.pData.maxLife)
            {
                return 1;
            }
            else 
            {
                if (x.pData.lane > y.pData.lane)
                {
                    return 1;
                }
                else if (x.pData.lane < y.pData.lane)
                {
                    return -1;
                }

                return 0;
            }
        }
    }

    /// <summary>
    /// Uses the same tie-breaks as CompareEnemyEntity, but the primary key is descending local x,
    /// so x = 2 sorts before x = -1.
    /// </summary>
    private static int CompareCharaEntity(AbsSpineEntity x, AbsSpineEntity y)
    {
        if (x.gameObject.transform.localPosition.x > y.gameObject.transform.localPosition.x)
        {
            return -1;
        }
        else if (x.gameObject.transform.localPosition.x < y.gameObject.transform.localPosition.x)
        {
            return 1;
        }
        else
        {
            if (x.pData.maxLife > y.pData.maxLife)
            {
                return -1;
            }
            else if (x.pData.maxLife < y.pData.maxLife)
            {
                return 1;
            }
            else 
            {
                if (x.pData.lane > y.pData.lane)
                {
                    return 1;
                }
                else if (x.pData.lane < y.pData.lane)
                {
                    return -1;
                }

                return 0;
            }
        }
    }
}
