using UnityEngine;

public delegate void CoinCollect();
public delegate void PlayerDeath();
public delegate void LifeChanged(float currentLife);
public delegate void DistanceChanged(float currentDistance);
