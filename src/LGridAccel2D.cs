using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A grid of cellsX x cellsY voxels over the box min..max in the xy plane. Each object added goes
/// into the voxel of its position; a voxel is switched on or off as a whole. The objects to switch
/// wait in a queue, and each SetVoxelState call works off at most maxToggle of them.
/// </summary>
public class LGridAccel2D
{
	public struct sInfo
	{
		public int cellsX;
		public int cellsY;
		public int numNodes;
		public int queueSize;
	}

	private struct sToggle
	{
		public Transform node;
		public bool state;
	}

	private Vector2 mMin;
	private Vector2 mCellSize;
	private int mCellsX;
	private int mCellsY;
	private int mMaxToggle;
	private int mNumNodes;
	private List<Transform>[] mVoxelNodes;			// row-major, y * cellsX + x
	private bool[] mVoxelState;
	private Queue<sToggle> mQueue = new Queue<sToggle>();

	public LGridAccel2D(Vector3 min, Vector3 max, int cellsX, int cellsY, int maxToggle)
	{
		mMin = new Vector2(min.x, min.y);
		mCellSize = new Vector2((max.x - min.x) / cellsX, (max.y - min.y) / cellsY);
		mCellsX = cellsX;
		mCellsY = cellsY;
		mMaxToggle = maxToggle;

		mVoxelNodes = new List<Transform>[cellsX * cellsY];
		mVoxelState = new bool[cellsX * cellsY];
		for (int i = 0; i < mVoxelNodes.Length; i++)
		{
			mVoxelNodes[i] = new List<Transform>();
			// The objects added are active, so every voxel starts switched on.
			mVoxelState[i] = true;
		}
	}

	public void Add(Transform node)
	{
		int x, y;
		GetCell(node.position, out x, out y);
		mVoxelNodes[y * mCellsX + x].Add(node);
		mNumNodes++;
	}

	public float GetVoxelCenterDistance(int x, int y, Vector2 p)
	{
		Vector2 center = new Vector2(mMin.x + (x + 0.5f) * mCellSize.x, mMin.y + (y + 0.5f) * mCellSize.y);
		return (center - p).magnitude;
	}

	/// <summary>
	/// Queues the voxel's objects when its state changes, then switches queued objects: at most
	/// maxToggle when limited, else all of them. Returns how many were switched.
	/// </summary>
	public int SetVoxelState(int x, int y, bool state, bool limited)
	{
		int id = y * mCellsX + x;
		if (mVoxelState[id] != state)
		{
			mVoxelState[id] = state;
			foreach (Transform node in mVoxelNodes[id])
			{
				sToggle toggle = new sToggle();
				toggle.node = node;
				toggle.state = state;
				mQueue.Enqueue(toggle);
			}
		}

		int count = 0;
		while (mQueue.Count > 0 && (!limited || count < mMaxToggle))
		{
			sToggle toggle = mQueue.Dequeue();
			// Objects destroyed since they were added are skipped.
			if (toggle.node != null)
				toggle.node.gameObject.SetActive(toggle.state);
			count++;
		}
		return count;
	}

	public void GetVoxelInfo(out int cellX, out int cellY, out int numNodes, out int queueSize, Vector2 p)
	{
		GetCell(p, out cellX, out cellY);
		numNodes = mVoxelNodes[cellY * mCellsX + cellX].Count;
		queueSize = mQueue.Count;
	}

	public void GetInfo(out sInfo info)
	{
		info.cellsX = mCellsX;
		info.cellsY = mCellsY;
		info.numNodes = mNumNodes;
		info.queueSize = mQueue.Count;
	}

	/// <summary>
	/// The voxel of a position; positions outside the box go to the nearest edge voxel.
	/// </summary>
	private void GetCell(Vector2 p, out int x, out int y)
	{
		x = Math.Max(0, Math.Min((int)Math.Floor((p.x - mMin.x) / mCellSize.x), mCellsX - 1));
		y = Math.Max(0, Math.Min((int)Math.Floor((p.y - mMin.y) / mCellSize.y), mCellsY - 1));
	}
}
