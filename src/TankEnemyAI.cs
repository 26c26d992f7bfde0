/*
 * Drives an enemy tank along its path's waypoints through its rigidbody, pausing near visible
 * enemies and making short random detours after collisions. FixedUpdate sets velocity toward the
 * current target and advances to the next waypoint on arrival. Update picks and applies the body
 * direction, and a repeating 0.3 s tick refreshes whether an enemy is close and visible.
 * bodyDirection, currentWaypoint, goAround and hasTargetPoint are shared by these loops, so
 * changing one affects movement, steering and waypoint choice together.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankEnemyAI : EnemyAI {
    public bool chasePlayer = false;
    public float minMoveDistance = 4;
    public float maxMoveDistance = 60;

    /// <summary>
    /// Arrival radius: a target closer than this counts as reached.
    /// </summary>
    private float moveError = 2.4f;
    private bool goAround = false;
    /// <summary>
    /// Sixteen direction vectors, built lazily by CalculateDirections from the unit axes and getSum
    /// combinations of them; each one is tried as a detour direction.
    /// </summary>
    private Vector3[] directions;

    private bool hasTargetPoint;
    private float distanceToClosestEnemy;
    private Vector3 waypointToGoAround;

    public Waypoint currentWaypoint;

    private Vector3 waypointTemp;
    private bool nextOne;
    private Vector3 dir;

    public float distanceToWaypoint;

    public bool enemyIsCloseAndVisible;
    private TankUnit tankUnit;

    public float MoveSpeed
    {
        get
        {
            // Read on every physics step, so a change in the speed skill applies immediately.
            return Unit.Skills.getSpeedSkill().getSpeed();
        }
    }

    private Vector3[] Directions {
        get {
            if(directions == null)
            {
                CalculateDirections();
            }
            return directions;
        }
        set {
            directions = value;
        }
    }

    protected override void Start ()
    {
        base.Start();
        // The enemy check runs every 0.3 s instead of every frame, first firing 0.3 s after Start.
        InvokeRepeating("Update300", 0.3f, 0.3f);
    }

    public TankUnit TankUnit
    {
        get
        {
            if(tankUnit == null)
            {
                tankUnit = gameObject.GetComponent<TankUnit>();
            }
            return tankUnit;
        }
        set
        {
            tankUnit = value;
        }
    }

    private void CalculateDirections()
    {
        Directions = new Vector3[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right,
                                getSum(Vector3.forward,Vector3.left),getSum(Vector3.forward,Vector3.right),
                                getSum(Vector3.back,Vector3.left),getSum(Vector3.back,Vector3.right),
                                getSum(Vector3.forward,getSum(Vector3.forward,Vector3.left)),
                                getSum(Vector3.forward,getSum(Vector3.forward,Vector3.right)),
                                getSum(getSum(Vector3.forward,Vector3.left),Vector3.left),
                                getSum(getSum(Vector3.forward,Vector3.right),Vector3.right),
                                getSum(Vector3.back,getSum(Vector3.back,Vector3.left)),
                                getSum(Vector3.back,getSum(Vector3.back,Vector3.right)),
                                getSum(getSum(Vector3.back,Vector3.left),Vector3.left),
                                getSum(getSum(Vector3.back,Vector3.right),Vector3.right)};
    }

    private void handleDirection()
    {
        // Priority is the enemy when chasing and it is visible, then the detour point, then the
        // current waypoint.
        if (chasePlayer && enemyIsVisible)
        {
            bodyDirection = dirToEnemy;
        } else if (goAround) {
			rotateTowardsWaypointToGoAround();
		} else {
            roatateTowardsWaypoint();
        }
    }

    protected override void Update()
    {
        if (!Gameplay.Instance.isPlaying() || !Unit.isAlive)
        {
            return;
        }
        base.Update();

        // Rotation here uses the direction chosen in the previous frame, because handleDirection
        // runs after it.
        if (hasTargetPoint)
        {
            RotateToDirection(Body,bodyDirection,BodyRotationSpeed);
       	}
        handleDirection();
    }

    private void Update300()
    {
        // Muze prijit kdykoliv
        if (closestVisibleEnemy != null)
        {
            refreshEnemyIsCloseAndVisible();
        }
        else
        {
            enemyIsCloseAndVisible = false;
        }
        // Called on every tick, whether or not an enemy is near.
        Unit.activateShield();
    }

    private void rotateTowardsWaypointToGoAround()
    {
        bodyDirection = getDirectionToWaypointToGoAround();
    }

    private void roatateTowardsNextWaypoint()
    {
        bodyDirection = getDirectionToNextWaypoint();
    }

    private void roatateTowardsWaypoint()
    {
        if(currentWaypoint != null)
        {
            bodyDirection = getDirectionToCurrentWaypoint();
        }
    }


    private Vector3 getDirectionToWaypointToGoAround()
    {
        return (waypointToGoAround - Body.position).normalized;
    }

    private Vector3 getDirectionToCurrentWaypoint()
    {
        return (currentWaypoint.transform.position - Body.position).normalized;
    }

    private Vector3 getDirectionToNextWaypoint()
    {
        return (getNextWaypoint().transform.position - Body.position).normalized;
    }

    private Waypoint getNextWaypoint()
    {
        return TankUnit.Path.getNextWaypoint(currentWaypoint);
    }

    private Waypoint getFirstWaypoint()
    {
        return TankUnit.Path.FirstWaypointAfterSpawn;
    }

    private bool isLastWaypoint()
    {
        if(currentWaypoint == TankUnit.Path.EndPoint)
        {
            return true;
        }
        return false;
    }

    private void stopMoving()
    {
        if (GetComponent<Rigidbody>().velocity != Vector3.zero)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    private void handleVelocityDirectionAndWaypoints()
    {
        
        if (!Gameplay.Instance.isPlaying() || !Unit.isAlive)
        {
            stopMoving();
            return;
        }
        if (enemyIsCloseAndVisible)
        {
            stopMoving();
            return;
        }
        // Without a target, for example at start or after the path ran out, a new waypoint is
        // requested on every physics step.
        if (hasTargetPoint && currentWaypoint != null)
        {
            waypointTemp = currentWaypoint.transform.position;
            if(goAround)
            {
                // During a detour the detour point replaces the waypoint for the distance check,
                // while currentWaypoint is kept.
                waypointTemp = waypointToGoAround;
            }
            distanceToWaypoint = Vector3.Distance(Body.position, waypointTemp);
            if(distanceToWaypoint >= moveError)
            {
                dir = bodyDirection;
                // The vertical part of the direction is dropped so the tank moves in the
                // horizontal plane. In FixedUpdate, Time.deltaTime is the fixed timestep, so it
                // scales speed by a constant.
                dir.y = 0;
                GetComponent<Rigidbody>().velocity = dir*MoveSpeed*Time.deltaTime;

            } else
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Reaching the detour point only ends the detour and resumes the same waypoint;
                // reaching the waypoint itself advances to the next one.
                if (goAround)
                {
                    goAround = false;
                }
                else 
                {

                    hasTargetPoint = false;
                    ChangeTargetWayPoint();
                }
            }
        } else
        {
            
            ChangeTargetWayPoint();
        }

    }
    

    
    protected virtual void FixedUpdate()
    {
        handleVelocityDirectionAndWaypoints();
    }

    private void refreshEnemyIsCloseAndVisible()
    {
        if (Unit.Team == null)
        {
            return;
        }
        distanceToClosestEnemy = getDistanceToSpotedUnit();
        // The distance is squared, so an enemy 10 units away yields 100 here.
        if (closestVisibleEnemy != null && distanceToClosestEnemy < Gameplay.DISTANCE_AT_WHITCH_NPC_STOP_WHEN_CLOSE_TO_ENEMY)
        {
            enemyIsCloseAndVisible = true;
        }
        else {
            enemyIsCloseAndVisible = false;
        }
    }
    private void ChangeTargetWayPoint()
    {
        hasTargetPoint = false;
        currentWaypoint = findTargetWayPoint();

        if (currentWaypoint == null)
        {
            return;
        }

        // Initial heading toward the new waypoint; handleDirection recomputes it from
        // Body.position on the next frame.
        bodyDirection = (currentWaypoint.transform.position - transform.position).normalized;
        hasTargetPoint = true;
    }


    private float getDistanceToSpotedUnit()
    {
        return (transform.position - closestVisibleEnemy.transform.position).sqrMagnitude;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Bullets do not trigger detours. OnCollisionStay repeats the attempt, but tryToGoAround
        // ignores it while a detour is active.
        if(!goAround && collision.collider.tag != "Bullet")
        {
            tryToGoAround();
        }
    }
    void OnCollisionStay(Collision collision)
    {
        if (collision.collider.tag != "Bullet")
        {
            tryToGoAround();
        }
    }

    private void tryToGoAround()
    {
        if (!goAround)
        {
            goAround = true;
            waypointToGoAround = findWaypointToGoAround();
            // The detour ends after 2 s even if its point was not reached; an earlier detour's stop
            // is dropped so it cannot end this one early.
            CancelInvoke("stopGoingAround");
            Invoke("stopGoingAround", 2f);
        }
    }

    private Vector3 findWaypointToGoAround()
    {
        List<Vector3> possibleDestinations = new List<Vector3>();
        for (int i = 0; i < Directions.Length; i++)
        {
            // Directions whose free distance is below minMoveDistance come back as Vector3.zero
            // and are skipped. If every direction is blocked, the tank targets its own position.
            Vector3 distantPoint = getDistantPoint(Body.transform.position, Directions[i]);
            if (distantPoint != Vector3.zero)
            {
                possibleDestinations.Add(distantPoint);
            }
        }
        if(possibleDestinations.Count > 0)
        {
            Vector3 waypoint = possibleDestinations[Random.Range(0, possibleDestinations.Count)];
            // Keeps the detour point at the tank's own height.
            waypoint.y = transform.position.y;
            return waypoint;
        }
        return transform.position;
    }
    private Vector3 getDistantPoint(Vector3 origin, Vector3 dir)
    {
        RaycastHit hit;
        // The direction is turned into world space, so detour candidates follow the tank's current
        // facing.
        Vector3 fwd = transform.TransformDirection(dir);
        float dist = Mathf.Infinity;
        float zDistanceFromCenter = Body.GetComponent<Collider>().bounds.size.z / 2;

        // With min 4 and max 60, a hit at 10 picks a random point between 4 and 10 minus half the
        // body depth. A hit at 3 rejects the direction. No hit within 60 places the point at 60
        // minus half the depth.
        if (Physics.Raycast(origin, fwd, out hit, maxMoveDistance))
        {
            dist = hit.distance;
        }
        if(dist != Mathf.Infinity)
        {

            if (dist >= minMoveDistance)
            {
                return origin + (fwd.normalized * Random.Range(minMoveDistance,dist - zDistanceFromCenter));
            } else
            {
                return Vector3.zero;
            }
        }
        return origin + (fwd.normalized * (maxMoveDistance - zDistanceFromCenter));
    }
    private void stopGoingAround()
    {
        goAround = false;
    }
    public class enemyIsCloseAndVisibleHelpForInvoke
    {
        private bool enemyIsCloseAndVisible;
    }



    private Waypoint findTargetWayPoint()
    {
        // With no current waypoint, this yields the path's first waypoint after spawn. At the end
        // point it yields null, which leaves the tank without a target.
        Waypoint newWaypoint = getNextWaypoint();
        if (newWaypoint)
        {
            return newWaypoint;
        }
        return null;
    }
}
