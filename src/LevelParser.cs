/*
 * Turns a colon-separated level string into a TrickShotData by reading fields in order. The format
 * is six header fields, then a triple per ball, then a goal count with a pair per goal, and the
 * last field is taken as the title. The two helpers remap ball coordinates and pocket numbers into
 * table terms.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Pool;
using Pool.Rules;


public class LevelParser
{
	public static TrickShotData Parse(string level)
	{
		int idx = 0;
		string[] levelData = level.Split(new char[]{':'}, StringSplitOptions.RemoveEmptyEntries);

		TrickShotData trickShot = new TrickShotData();
		trickShot.id = int.Parse(levelData[idx++]);
		// The stored count leaves out one ball, so one more triple is read than the field states.
		int ballCount = int.Parse(levelData[idx++]) + 1;
		trickShot.shotLimit = int.Parse(levelData[idx++]);
		trickShot.sinkAllBalls = int.Parse(levelData[idx++]) == 1;
		trickShot.sinkInOrder = int.Parse(levelData[idx++]) == 1;
		trickShot.timer = int.Parse(levelData[idx++]);
		trickShot.ballData = new List<BallData>();

		for(int i = 0; i < ballCount; i++)
		{
			int ball = int.Parse(levelData[idx]);
			double posX = double.Parse(levelData[idx + 1]);
			double posY = double.Parse(levelData[idx + 2]);
			
			trickShot.ballData.Add(new BallData{
				ball = (Ball.Type) ball,
				pos = ConvertCoordinate(posX, posY)
			});

			idx += 3;
		}

		int goalCount = int.Parse(levelData[idx++]);

		if(goalCount > 0)
		{
			trickShot.shotTargetData = new List<ShotTargetData>();
			for(int i = 0; i < goalCount; i++)
			{
				int ball = int.Parse(levelData[idx]);
				int pocket = int.Parse(levelData[idx + 1]);

				trickShot.shotTargetData.Add(new ShotTargetData{
					ball = (Ball.Type) ball,
					pocket = ConvertPocket(pocket)
				});

				idx += 2;
			}
		}

		// The title comes from the last field, not from idx.
		trickShot.title = levelData[levelData.Length - 1];

		return trickShot;
	}

	private static Point ConvertCoordinate(double posX, double posY)
	{
		double unityTableHeight = 678;
		double unityTableWidth = 328;
		
		// The source axes are swapped. For example, posX 87 and posY 78 give Point(1, 1).
		return new Point(1 - (posY - 78) / unityTableWidth, 1 - (posX - 87) / unityTableHeight);
	}
	
	private static Table.Pocket ConvertPocket(int pocket)
	{
		if (pocket == 1)
			return Table.Pocket.NE;
		
		if (pocket == 2)
			return Table.Pocket.E;
		
		if (pocket == 3)
			return Table.Pocket.SE;
		
		if (pocket == 4)
			return Table.Pocket.SW;
		
		if (pocket == 5)
			return Table.Pocket.W;
		
		// Pocket numbers outside 1–5 fall through to NW.
		return Table.Pocket.NW;
	}
}
