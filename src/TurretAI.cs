/*
 * Inherits all behaviour from EnemyAI without adding any members.
 */
using UnityEngine;

public class TurretAI : EnemyAI
{		
	
}
