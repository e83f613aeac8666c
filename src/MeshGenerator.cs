/*
 * Builds per-chunk mesh buffers for a block world. For each cell of a chunk that is not a solid
 * cube, it hands the generator to that block's GenBlockMesh so the block can add its own shape. It
 * also emits, for each of the six directions, the face of a solid cube neighbour that looks into
 * the cell, with ambient occlusion and per-corner smoothed light. Every quad goes through
 * AddBlockFace or AddBlockFaceSimple. These pick a texture bucket through chunk.genTextureIndex,
 * append four vertices, colours and UVs plus six indices to that bucket's lists, then advance its
 * vertex counter. Per-face settings (tint, UV mirroring, fixed UVs, AO flags, corner light, fluid
 * heights) live in fields, so each is set just before the face that reads it and cleared
 * afterwards. A finished chunk is queued on map.chunksNeedToMesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshGenerator : IMeshGenerator
{
	/// <summary>
	/// Direction from the cell being meshed toward a neighbour. Its values 0..5 index every six-row
	/// table below and faceColorRatio. The chunk loop casts its direction loop index into it and
	/// uses the same index for Vector3i.Directions, so the enum order, the table rows and
	/// Vector3i.Directions must all stay aligned.
	/// </summary>
	private enum AdjacentFaceDirection
	{
		Forward,
		Back,
		Right,
		Left,
		Top,
		Bottom
	}

	/// <summary>
	/// Runs GenerateMesh over a list of chunks when World.isUseMultiThread is set; GenerateMeshes
	/// is the only place it is used.
	/// </summary>
	private readonly IBatchProcessor<Chunk> m_BatchProcessor;

	/// <summary>
	/// Per direction, the neighbour metadata at which a block with a front face shows its Back
	/// texture toward the meshed cell. Entries 4 and 5 are -1 and are never compared, because
	/// GetAdjacentBlockFace returns earlier for Top and Bottom.
	/// </summary>
	private int[] backFaceMetaData;

	/// <summary>
	/// Tint written into the RGB of every vertex colour; alpha is overwritten with light. Methods
	/// that change it put it back to white, so a face drawn later does not inherit a biome tint.
	/// </summary>
	private Color blockColorMultiplier;

	/// <summary>
	/// Per direction, the cell-corner offsets of the face's four vertices within the meshed cell's
	/// own layer, listed in pointOffset's vertex order. Corner light starts from these and adds
	/// blockOffsetAroundPoint to reach the cells that touch each vertex.
	/// </summary>
	private Vector3i[][] blockOffset;

	/// <summary>
	/// Per direction, the four cells that share a vertex, as offsets from that vertex's corner.
	/// Open cells among them are averaged into the vertex light.
	/// </summary>
	private Vector3i[][] blockOffsetAroundPoint;

	/// <summary>
	/// Per direction, the diagonal neighbours of the meshed cell in the face plane, one per vertex.
	/// A solid cube there darkens that vertex.
	/// </summary>
	private Vector3i[][] cornerAOOffset;

	/// <summary>
	/// Per-direction brightness factor multiplied with the cell light to make the flat alpha. When
	/// isSmoothLight is set, AddBlockFace replaces that alpha per vertex, so these ratios only show
	/// on the flat-light path.
	/// </summary>
	private float[] faceColorRatio;

	/// <summary>
	/// Per direction, the neighbour metadata at which a block with a front face shows its Front
	/// texture toward the meshed cell.
	/// </summary>
	private int[] frontFaceMetaData;

	/// <summary>
	/// When set, AddBlockFaceSimple mirrors the texture horizontally. Callers set it for a single
	/// face and clear it before the next, because every later quad reads it.
	/// </summary>
	private bool isReverseUV_U;

	/// <summary>
	/// When set, AddBlockFaceSimple writes setUV to all four UVs instead of atlas coordinates. Only
	/// the fluid methods set it, and they clear it before returning.
	/// </summary>
	private bool isSetUV;

	/// <summary>
	/// Table from a byte light level to a brightness value. It refers to the same array as
	/// World.lightValue, and every light read in this class indexes it.
	/// </summary>
	public float[] lightValue;

	/// <summary>
	/// World access used for block, metadata and light lookups by world coordinates, including
	/// across chunk borders.
	/// </summary>
	private readonly Map map;

	/// <summary>
	/// Scratch per-vertex occlusion for AddBlockFace. It first sums darkening steps, then is
	/// rewritten in place as 1 minus that sum, the multiplier applied to alpha.
	/// </summary>
	private float[] pointAOList;

	/// <summary>
	/// Per direction, the four vertices of the neighbour's face in the meshed cell's local corner
	/// space. Row 0 lies on the z+1 plane, row 4 on y+1 and row 5 on y=0, so each face sits on the
	/// boundary between the two cells.
	/// </summary>
	private Vector3i[][] pointOffset;

	/// <summary>
	/// The single UV written to all four vertices when isSetUV is set. The fluid methods store a
	/// flow direction or an axis vector here rather than an atlas position.
	/// </summary>
	private Vector2 setUV;

	/// <summary>
	/// Per direction, the four edge neighbours of the meshed cell in the face plane. Entry j lies
	/// between vertices j and (j+1)&amp;3, so a solid one darkens both of those vertices.
	/// </summary>
	private Vector3i[][] sideAOOffset;

	/// <summary>
	/// The four cells sharing the vertical edge at a cell corner: the corner's own cell and the
	/// cells one step back, diagonally back-left and left. The fluid height lookups scan these four
	/// cells.
	/// </summary>
	private Vector3i[] aroundDirections = new Vector3i[4]
	{
		Vector3i.Zero,
		Vector3i.Back,
		new Vector3i(-1, 0, -1),
		Vector3i.Left
	};

	/// <summary>
	/// Cell-corner offsets matching fluid top vertices 4..7: (-x,-z), (-x,+z), (+x,+z), (+x,-z)
	/// relative to the cell centre.
	/// </summary>
	private Vector3i[] cornerOffsets = new Vector3i[4]
	{
		Vector3i.Zero,
		Vector3i.Forward,
		new Vector3i(1, 0, 1),
		Vector3i.Right
	};

	/// <summary>
	/// Unit cube centred in x and z and standing on y=0. Entries 0..3 form the bottom ring and 4..7
	/// the top ring, but they run in opposite directions, so bottom 0,1,2,3 lie under top 4,7,6,5.
	/// </summary>
	private Vector3[] blockBottomPosList = new Vector3[8]
	{
		new Vector3(-0.5f, 0f, -0.5f),
		new Vector3(0.5f, 0f, -0.5f),
		new Vector3(0.5f, 0f, 0.5f),
		new Vector3(-0.5f, 0f, 0.5f),
		new Vector3(-0.5f, 1f, -0.5f),
		new Vector3(-0.5f, 1f, 0.5f),
		new Vector3(0.5f, 1f, 0.5f),
		new Vector3(0.5f, 1f, -0.5f)
	};

	/// <summary>
	/// Unit quad in the x=0 plane, spanning z -0.5..0.5 and y 0..1. Callers add a position to move
	/// it to the wanted plane.
	/// </summary>
	private Vector3[] blockFacePosList_X = new Vector3[4]
	{
		new Vector3(0f, 0f, -0.5f),
		new Vector3(0f, 1f, -0.5f),
		new Vector3(0f, 1f, 0.5f),
		new Vector3(0f, 0f, 0.5f)
	};

	/// <summary>
	/// Unit quad in the y=0 plane centred in x and z, with corners in the order (-,-), (-,+),
	/// (+,+), (+,-).
	/// </summary>
	private Vector3[] blockFacePosList_Y = new Vector3[4]
	{
		new Vector3(-0.5f, 0f, -0.5f),
		new Vector3(-0.5f, 0f, 0.5f),
		new Vector3(0.5f, 0f, 0.5f),
		new Vector3(0.5f, 0f, -0.5f)
	};

	/// <summary>
	/// Unit quad in the z=0 plane, spanning x -0.5..0.5 and y 0..1.
	/// </summary>
	private Vector3[] blockFacePosList_Z = new Vector3[4]
	{
		new Vector3(-0.5f, 0f, 0f),
		new Vector3(-0.5f, 1f, 0f),
		new Vector3(0.5f, 1f, 0f),
		new Vector3(0.5f, 0f, 0f)
	};

	/// <summary>
	/// Smoothed light for each of the current face's four vertices. CalculateAOList or the chunk
	/// loop fills it, and AddBlockFace reads it when isSmoothLight is set.
	/// </summary>
	private float[] blockPointLightList = new float[4];

	/// <summary>
	/// Unit cube centred on the origin: 0..3 form the z=-0.5 ring and 4..7 the z=+0.5 ring. Box
	/// methods scale it with Vector3.Scale and add a centre. Index groups pick faces: 7,6,5,4 is
	/// +Z, 0,1,2,3 is -Z, 4,5,1,0 is -X, 3,2,6,7 is +X, 1,5,6,2 is the top and 4,0,3,7 the bottom.
	/// </summary>
	private Vector3[] blockPosList = new Vector3[8]
	{
		new Vector3(-0.5f, -0.5f, -0.5f),
		new Vector3(-0.5f, 0.5f, -0.5f),
		new Vector3(0.5f, 0.5f, -0.5f),
		new Vector3(0.5f, -0.5f, -0.5f),
		new Vector3(-0.5f, -0.5f, 0.5f),
		new Vector3(-0.5f, 0.5f, 0.5f),
		new Vector3(0.5f, 0.5f, 0.5f),
		new Vector3(0.5f, -0.5f, 0.5f)
	};

	/// <summary>
	/// Unit cube from the origin to (1,1,1). Bit 0 of the index selects x, bit 1 selects z and bit
	/// 2 selects y, which is how AddDoor picks the four vertices of one side to move.
	/// </summary>
	private Vector3[] blockVerticlePos = new Vector3[8]
	{
		new Vector3(0f, 0f, 0f),
		new Vector3(1f, 0f, 0f),
		new Vector3(0f, 0f, 1f),
		new Vector3(1f, 0f, 1f),
		new Vector3(0f, 1f, 0f),
		new Vector3(1f, 1f, 0f),
		new Vector3(0f, 1f, 1f),
		new Vector3(1f, 1f, 1f)
	};

	/// <summary>
	/// Scratch vertices for AddDoor, rebuilt from blockVerticlePos on every call.
	/// </summary>
	private Vector3[] doorVerticlePos = new Vector3[8];

	/// <summary>
	/// Enables the occlusion pass in AddBlockFace. Without it, every vertex keeps multiplier 1 and
	/// the quad always splits along 0-2.
	/// </summary>
	private bool isAO = true;

	/// <summary>
	/// Per side of the current face, whether that edge neighbour is a solid cube. It must be filled
	/// for the face before AddBlockFace is called.
	/// </summary>
	private bool[] isBlockFaceSideAOList = new bool[4];

	/// <summary>
	/// Per vertex of the current face, whether the diagonal neighbour at that corner is a solid
	/// cube.
	/// </summary>
	private bool[] isBlockPointCornerAOList = new bool[4];

	/// <summary>
	/// Enables per-vertex light averaging. It also makes AddBlockFace ignore the flat alpha.
	/// </summary>
	private bool isSmoothLight = true;

	/// <summary>
	/// Fluid box corners. 0..3 are the bottom at y=0. 4..7 are the top, whose y is rewritten before
	/// each fluid draw. 8..11 are a bottom lowered to y=-0.2, used when fluid lies below so the
	/// side faces reach into it. The array is shared and mutated, so top heights set by one call
	/// remain until the next fluid call overwrites them.
	/// </summary>
	private Vector3[] waterFlowPosList = new Vector3[]
	{
		new Vector3(-0.5f, 0f, -0.5f),
		new Vector3(0.5f, 0f, -0.5f),
		new Vector3(0.5f, 0f, 0.5f),
		new Vector3(-0.5f, 0f, 0.5f),
		new Vector3(-0.5f, 1f, -0.5f),
		new Vector3(-0.5f, 1f, 0.5f),
		new Vector3(0.5f, 1f, 0.5f),
		new Vector3(0.5f, 1f, -0.5f),
		new Vector3(-0.5f, -0.2f, -0.5f),
		new Vector3(0.5f, -0.2f, -0.5f),
		new Vector3(0.5f, -0.2f, 0.5f),
		new Vector3(-0.5f, -0.2f, 0.5f)
	};

	/// <summary>
	/// Top-vertex heights, indexed by BlockFluid.MAX_LEVEL minus the highest neighbouring fluid
	/// metadata. Index 0 gives 0.8 and index 4 gives 0.05, so that difference has to stay within
	/// 0..4.
	/// </summary>
	private float[] waterHeigthList = new float[5]
	{
		0.8f,
		0.5f,
		0.35f,
		0.2f,
		0.05f
	};

	/// <summary>
	/// Builds the six-row tables, stores the batch processor and the map, and takes the shared
	/// light table. Rows are in direction order 0..5, and each lookup indexes every table with the
	/// same direction value.
	/// </summary>
	public MeshGenerator(IBatchProcessor<Chunk> batchProcessor, Map worldData)
	{
		blockOffset = new Vector3i[6][];
		// Forward row: the x-y corners in the order bottom-left, top-left, top-right,
		// bottom-right. The other rows give their plane's corners in the matching pointOffset
		// order.
		blockOffset[0] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Up,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Right
		};
		blockOffset[1] = new Vector3i[4]
		{
			Vector3i.Right,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Up,
			Vector3i.Zero
		};
		blockOffset[2] = new Vector3i[4]
		{
			Vector3i.Forward,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Up,
			Vector3i.Zero
		};
		blockOffset[3] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Up,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Forward
		};
		blockOffset[4] = new Vector3i[4]
		{
			Vector3i.Right,
			Vector3i.Forward + Vector3i.Right,
			Vector3i.Forward,
			Vector3i.Zero
		};
		blockOffset[5] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Forward,
			Vector3i.Right + Vector3i.Forward,
			Vector3i.Right
		};
		// Rows come in identical pairs (0/1, 2/3, 4/5) because opposite faces lie in parallel
		// planes. The cells around a corner depend only on the plane, not on which way the face
		// points.
		blockOffsetAroundPoint = new Vector3i[6][];
		blockOffsetAroundPoint[0] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Down,
			Vector3i.Left + Vector3i.Down,
			Vector3i.Left
		};
		blockOffsetAroundPoint[1] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Down,
			Vector3i.Left + Vector3i.Down,
			Vector3i.Left
		};
		blockOffsetAroundPoint[2] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Back,
			Vector3i.Down + Vector3i.Back,
			Vector3i.Down
		};
		blockOffsetAroundPoint[3] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Back,
			Vector3i.Down + Vector3i.Back,
			Vector3i.Down
		};
		blockOffsetAroundPoint[4] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Back,
			Vector3i.Left + Vector3i.Back,
			Vector3i.Left
		};
		blockOffsetAroundPoint[5] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Back,
			Vector3i.Left + Vector3i.Back,
			Vector3i.Left
		};
		// Example: a front-facing neighbour with metadata 2 shows Front to a cell looking in
		// direction 0 and Back to a cell looking in direction 1, since backFaceMetaData[1] is also
		// 2.
		frontFaceMetaData = new int[6] { 2, 1, 4, 3, -1, -1 };
		backFaceMetaData = new int[6] { 1, 2, 3, 4, -1, -1 };
		// Entry order follows the vertex order. For Forward, Left touches vertices 0 and 1 (both
		// at x=0), Up touches 1 and 2, Right touches 2 and 3, and Down wraps to 3 and 0.
		sideAOOffset = new Vector3i[6][];
		sideAOOffset[0] = new Vector3i[4]
		{
			Vector3i.Left,
			Vector3i.Up,
			Vector3i.Right,
			Vector3i.Down
		};
		sideAOOffset[1] = new Vector3i[4]
		{
			Vector3i.Right,
			Vector3i.Up,
			Vector3i.Left,
			Vector3i.Down
		};
		sideAOOffset[2] = new Vector3i[4]
		{
			Vector3i.Forward,
			Vector3i.Up,
			Vector3i.Back,
			Vector3i.Down
		};
		sideAOOffset[3] = new Vector3i[4]
		{
			Vector3i.Back,
			Vector3i.Up,
			Vector3i.Forward,
			Vector3i.Down
		};
		sideAOOffset[4] = new Vector3i[4]
		{
			Vector3i.Right,
			Vector3i.Forward,
			Vector3i.Left,
			Vector3i.Back
		};
		sideAOOffset[5] = new Vector3i[4]
		{
			Vector3i.Left,
			Vector3i.Forward,
			Vector3i.Right,
			Vector3i.Back
		};
		// Entry k is the diagonal at vertex k, between sides (k-1)&3 and k. For Forward, Left+Down
		// sits at vertex 0, between Down (side 3) and Left (side 0).
		cornerAOOffset = new Vector3i[6][];
		cornerAOOffset[0] = new Vector3i[4]
		{
			Vector3i.Left + Vector3i.Down,
			Vector3i.Left + Vector3i.Up,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Right + Vector3i.Down
		};
		cornerAOOffset[1] = new Vector3i[4]
		{
			Vector3i.Right + Vector3i.Down,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Left + Vector3i.Up,
			Vector3i.Left + Vector3i.Down
		};
		cornerAOOffset[2] = new Vector3i[4]
		{
			Vector3i.Down + Vector3i.Forward,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Up + Vector3i.Back,
			Vector3i.Down + Vector3i.Back
		};
		cornerAOOffset[3] = new Vector3i[4]
		{
			Vector3i.Down + Vector3i.Back,
			Vector3i.Up + Vector3i.Back,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Down + Vector3i.Forward
		};
		cornerAOOffset[4] = new Vector3i[4]
		{
			Vector3i.Right + Vector3i.Back,
			Vector3i.Right + Vector3i.Forward,
			Vector3i.Left + Vector3i.Forward,
			Vector3i.Left + Vector3i.Back
		};
		cornerAOOffset[5] = new Vector3i[4]
		{
			Vector3i.Left + Vector3i.Back,
			Vector3i.Left + Vector3i.Forward,
			Vector3i.Right + Vector3i.Forward,
			Vector3i.Right + Vector3i.Back
		};
		// Each row equals blockOffset plus one step toward the neighbour for Forward, Right and
		// Top, and equals blockOffset unchanged for Back, Left and Bottom. Either way the face
		// lands on the boundary plane shared with the neighbour.
		pointOffset = new Vector3i[6][];
		pointOffset[0] = new Vector3i[4]
		{
			Vector3i.Forward,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Right + Vector3i.Up + Vector3i.Forward,
			Vector3i.Right + Vector3i.Forward
		};
		pointOffset[1] = new Vector3i[4]
		{
			Vector3i.Right,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Up,
			Vector3i.Zero
		};
		pointOffset[2] = new Vector3i[4]
		{
			Vector3i.Right + Vector3i.Forward,
			Vector3i.Right + Vector3i.Up + Vector3i.Forward,
			Vector3i.Right + Vector3i.Up,
			Vector3i.Right
		};
		pointOffset[3] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Up,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Forward
		};
		pointOffset[4] = new Vector3i[4]
		{
			Vector3i.Right + Vector3i.Up,
			Vector3i.Right + Vector3i.Up + Vector3i.Forward,
			Vector3i.Up + Vector3i.Forward,
			Vector3i.Up
		};
		pointOffset[5] = new Vector3i[4]
		{
			Vector3i.Zero,
			Vector3i.Forward,
			Vector3i.Right + Vector3i.Forward,
			Vector3i.Right
		};
		// Order: Forward, Back, Right, Left, Top, Bottom. On the flat-light path a Back face gets
		// half of the cell's brightness and a Left face 0.8 of it.
		faceColorRatio = new float[6] { 0.9f, 0.5f, 0.9f, 0.8f, 0.99f, 1f };
		// Start untinted, with no AO sums and a zero fixed UV.
		blockColorMultiplier = Color.white;
		pointAOList = new float[4];
		setUV = Vector2.zero;
		m_BatchProcessor = batchProcessor;
		map = worldData;
		// Stores a reference to the array, not a copy, so any change to the world's table is seen
		// here.
		lightValue = World.lightValue;
	}

	/// <summary>
	/// Draws a bed-like piece oriented by metadata 1..4: four vertical sides, a top and an
	/// underside. Metadata 1 and 2 put the Side texture on the -X and +X faces and the Bottom
	/// texture on the ±Z ends; 3 and 4 swap those roles. Each value mirrors a different side. The
	/// groups (BedFeet, Furinature6, Furinature8) and (BedHead, Furinature7, Furinature9) each
	/// leave out one end face, chosen by metadata. For other metadata only the underside is drawn.
	/// </summary>
	public void AddBed(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		// Centred on the cell, so the unscaled blockPosList corners cover the whole cell.
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0.5f, 0.5f);
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		BlockFace face = BlockFace.Side;
		// Whether the current side is drawn. It is reset to true before each side's checks.
		bool flag = true;
		switch (blockMetaData)
		{
		case 1:
			face = BlockFace.Side;
			isReverseUV_U = false;
			break;
		case 2:
			face = BlockFace.Side;
			isReverseUV_U = true;
			break;
		case 3:
		case 4:
			face = BlockFace.Bottom;
			isReverseUV_U = false;
			break;
		default:
			flag = false;
			break;
		}
		// Example: BedFeet with metadata 3, or BedHead with metadata 4, leaves out the -X face.
		if (((type == BlockType.BedFeet || type == BlockType.Furinature6 || type == BlockType.Furinature8) && blockMetaData == 3) || ((type == BlockType.BedHead || type == BlockType.Furinature7 || type == BlockType.Furinature9) && blockMetaData == 4))
		{
			flag = false;
		}
		if (flag)
		{
			// -X face, using the x=-0.5 corners.
			AddBlockFaceSimple(blockPosList[4] + offset, blockPosList[5] + offset, blockPosList[1] + offset, blockPosList[0] + offset, 1f, chunk, type, (byte)face, blockLight);
		}
		flag = true;
		switch (blockMetaData)
		{
		case 1:
			face = BlockFace.Side;
			isReverseUV_U = true;
			break;
		case 2:
			face = BlockFace.Side;
			isReverseUV_U = false;
			break;
		case 3:
		case 4:
			face = BlockFace.Bottom;
			isReverseUV_U = false;
			break;
		default:
			flag = false;
			break;
		}
		// BedFeet with metadata 4, or BedHead with metadata 3, leaves out the +X face.
		if (((type == BlockType.BedFeet || type == BlockType.Furinature6 || type == BlockType.Furinature8) && blockMetaData == 4) || ((type == BlockType.BedHead || type == BlockType.Furinature7 || type == BlockType.Furinature9) && blockMetaData == 3))
		{
			flag = false;
		}
		if (flag)
		{
			// +X face, using the x=+0.5 corners.
			AddBlockFaceSimple(blockPosList[3] + offset, blockPosList[2] + offset, blockPosList[6] + offset, blockPosList[7] + offset, 1f, chunk, type, (byte)face, blockLight);
		}
		flag = true;
		switch (blockMetaData)
		{
		case 1:
		case 2:
			face = BlockFace.Bottom;
			isReverseUV_U = false;
			break;
		case 3:
			face = BlockFace.Side;
			isReverseUV_U = false;
			break;
		case 4:
			face = BlockFace.Side;
			isReverseUV_U = true;
			break;
		default:
			flag = false;
			break;
		}
		// BedFeet with metadata 2, or BedHead with metadata 1, leaves out the +Z face.
		if (((type == BlockType.BedFeet || type == BlockType.Furinature6 || type == BlockType.Furinature8) && blockMetaData == 2) || ((type == BlockType.BedHead || type == BlockType.Furinature7 || type == BlockType.Furinature9) && blockMetaData == 1))
		{
			flag = false;
		}
		if (flag)
		{
			// +Z face, using the z=+0.5 corners.
			AddBlockFaceSimple(blockPosList[7] + offset, blockPosList[6] + offset, blockPosList[5] + offset, blockPosList[4] + offset, 1f, chunk, type, (byte)face, blockLight);
		}
		flag = true;
		switch (blockMetaData)
		{
		case 1:
		case 2:
			face = BlockFace.Bottom;
			isReverseUV_U = false;
			break;
		case 3:
			face = BlockFace.Side;
			isReverseUV_U = true;
			break;
		case 4:
			face = BlockFace.Side;
			isReverseUV_U = false;
			break;
		default:
			flag = false;
			break;
		}
		// BedFeet with metadata 1, or BedHead with metadata 2, leaves out the -Z face.
		if (((type == BlockType.BedFeet || type == BlockType.Furinature6 || type == BlockType.Furinature8) && blockMetaData == 1) || ((type == BlockType.BedHead || type == BlockType.Furinature7 || type == BlockType.Furinature9) && blockMetaData == 2))
		{
			flag = false;
		}
		if (flag)
		{
			// -Z face, using the z=-0.5 corners.
			AddBlockFaceSimple(blockPosList[0] + offset, blockPosList[1] + offset, blockPosList[2] + offset, blockPosList[3] + offset, 1f, chunk, type, (byte)face, blockLight);
		}
		// The top and underside never mirror, so the flag is cleared here. The top's orientation
		// comes from vertex order instead.
		isReverseUV_U = false;
		// Top quad: the y=+0.5 corners placed at y+0.56 (0.06 + 0.5). Each metadata lists the same
		// four corners starting at a different one, which turns the texture in quarter steps.
		offset.y = y + 0.06f;
		switch (blockMetaData)
		{
		case 1:
		{
			AddBlockFaceSimple(blockPosList[5] + offset, blockPosList[6] + offset, blockPosList[2] + offset, blockPosList[1] + offset, 1f, chunk, type, 0, blockLight);
			break;
		}
		case 2:
		{
			AddBlockFaceSimple(blockPosList[2] + offset, blockPosList[1] + offset, blockPosList[5] + offset, blockPosList[6] + offset, 1f, chunk, type, 0, blockLight);
			break;
		}
		case 3:
		{
			AddBlockFaceSimple(blockPosList[6] + offset, blockPosList[2] + offset, blockPosList[1] + offset, blockPosList[5] + offset, 1f, chunk, type, 0, blockLight);
			break;
		}
		case 4:
		{
			AddBlockFaceSimple(blockPosList[1] + offset, blockPosList[5] + offset, blockPosList[6] + offset, blockPosList[2] + offset, 1f, chunk, type, 0, blockLight);
			break;
		}
		}
		// Underside: the y=-0.5 corners placed at y+0.14 (0.64 - 0.5), textured from Fence's UV
		// index 1 whatever the bed type. It is drawn for every metadata value, including ones that
		// draw nothing else.
		offset.y = y + 0.64f;
		AddBlockFaceSimple(blockPosList[4] + offset, blockPosList[0] + offset, blockPosList[3] + offset, blockPosList[7] + offset, 1f, chunk, BlockType.Fence, 1, blockLight);
	}

	/// <summary>
	/// Vector form of AddBlockFace. It uses an occlusion step of 0.1 instead of the float
	/// overload's 0.15. With this step, a vertex hit once holds exactly 0.1, which does not pass
	/// the &gt; 0.1 test that chooses the split diagonal. Only vertices hit two or more times
	/// change the triangulation.
	/// </summary>
	private void AddBlockFace(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4, float faceLightFactor, Chunk chunk, BlockType blockType, BlockFace blockFace, byte blockLight)
	{
		AddBlockFace(pos1.x, pos1.y, pos1.z, pos2.x, pos2.y, pos2.z, pos3.x, pos3.y, pos3.z, pos4.x, pos4.y, pos4.z, faceLightFactor, chunk, blockType, blockFace, blockLight, 0.1f);
	}

	/// <summary>
	/// Emits one quad with occlusion into blockType's texture bucket. Vertex i takes its AO from
	/// isBlockFaceSideAOList and isBlockPointCornerAOList and, with smooth light, its brightness
	/// from blockPointLightList[i]. Callers fill those lists for this face first and pass the
	/// vertices in the order the tables use. stepAdd is the darkening per occluder: the chunk loop
	/// passes 0.12, the Vector3 overload 0.1.
	/// </summary>
	private void AddBlockFace(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3, float x4, float y4, float z4, float faceLightFactor, Chunk chunk, BlockType blockType, BlockFace blockFace, byte blockLight, float stepAdd = 0.15f)
	{
		// Selects the texture bucket. The buffer accessors and AddVerticeIndex all read
		// genTextureIndex, so it is set before any of them.
		chunk.genTextureIndex = BlockMaterialHolder.blockMaterials[(int)blockType].textureIndexs[0];
		// Base index for this quad's four vertices, read before the counter is advanced at the
		// end.
		int currentVerticeIndex = GetCurrentVerticeIndex(chunk);
		// Flat alpha: face factor times the brightness of the cell's light level.
		float num = faceLightFactor * lightValue[blockLight];
		BetterList<Vector3> vertices = GetVertices(chunk);
		vertices.Add(new Vector3(x1, y1, z1));
		vertices.Add(new Vector3(x2, y2, z2));
		vertices.Add(new Vector3(x3, y3, z3));
		vertices.Add(new Vector3(x4, y4, z4));
		if (isAO)
		{
			// Clear the sums, because pointAOList still holds the previous face's multipliers.
			for (int i = 0; i < 4; i++)
			{
				pointAOList[i] = 0f;
			}
			// Each solid edge neighbour darkens the two vertices at its ends. The &3 wraps side 3
			// onto vertices 3 and 0.
			for (int j = 0; j < isBlockFaceSideAOList.Length; j++)
			{
				if (isBlockFaceSideAOList[j])
				{
					pointAOList[j] += stepAdd;
					pointAOList[(j + 1) & 3] += stepAdd;
				}
			}
			// Corner k sits between sides (k-1)&3 and k. A solid corner with neither side solid
			// adds two steps, and a solid corner next to a solid side adds one. An open corner
			// adds one when exactly one of its two sides is solid. Example with step 0.12 and only
			// the Left side solid: vertices 0 and 1 get 0.12 from the side and 0.12 from their
			// corner test, ending at 0.24, 0.24, 0, 0.
			for (int k = 0; k < isBlockPointCornerAOList.Length; k++)
			{
				if (isBlockPointCornerAOList[k])
				{
					// (k-1+4)&3 keeps the index in 0..3, so k=0 looks at side 3.
					if (!isBlockFaceSideAOList[((k - 1 + 4) & 3)] && !isBlockFaceSideAOList[k])
					{
						pointAOList[k] += stepAdd * 2f;
					}
					else
					{
						pointAOList[k] += stepAdd;
					}
				}
				else if ((!isBlockFaceSideAOList[((k - 1 + 4) & 3)] && isBlockFaceSideAOList[k]) || (isBlockFaceSideAOList[((k - 1 + 4) & 3)] && !isBlockFaceSideAOList[k]))
				{
					pointAOList[k] += stepAdd;
				}
			}
		}
		// flag selects the 1-3 diagonal. num2 counts darkened even vertices (0 and 2) and num3
		// counts darkened odd ones (1 and 3).
		bool flag = false;
		int num2 = 0;
		int num3 = 0;
		if (isAO)
		{
			for (int l = 0; l < pointAOList.Length; l++)
			{
				if (pointAOList[l] > 0.1f)
				{
					if ((l & 1) == 0)
					{
						num2++;
					}
					else
					{
						num3++;
					}
				}
				// Turn the sum into a multiplier: a vertex at 0.24 becomes 0.76, an unoccluded one
				// stays 1.
				pointAOList[l] = 1f - pointAOList[l];
			}
			// Split along 1-3 when exactly one even vertex is dark and the odd ones are both light
			// or both dark. The lone dark corner then sits in a single triangle instead of having
			// its shading stretched along the 0-2 edge. Example: only corner 2 solid gives sums 0,
			// 0, 0.24, 0, so num2 is 1, num3 is 0, and the split flips.
			if (num2 == 1 && (num3 == 0 || num3 == 2))
			{
				flag = true;
			}
		}
		// RGB carries the tint and alpha carries brightness. Each Color is converted to Color32
		// when added, so alpha is stored as a byte.
		Color color = blockColorMultiplier;
		color.a = num;
		BetterList<Color32> colors = GetColors(chunk);
		if (isAO)
		{
			for (int m = 0; m < pointAOList.Length; m++)
			{
				// Smooth light replaces the flat alpha per vertex, and the AO multiplier then
				// scales it.
				if (isSmoothLight)
				{
					color.a = blockPointLightList[m];
				}
				color.a *= pointAOList[m];
				colors.Add(color);
			}
		}
		else
		{
			// Without AO the flat alpha is used, unless smooth light overrides it per vertex.
			for (int n = 0; n < 4; n++)
			{
				if (isSmoothLight)
				{
					color.a = blockPointLightList[n];
				}
				colors.Add(color);
			}
		}
		BetterList<int> indices = GetIndices(chunk);
		// Triangles (1,2,3) and (3,0,1), sharing the 1-3 diagonal.
		if (flag)
		{
			indices.Add(currentVerticeIndex + 1);
			indices.Add(currentVerticeIndex + 2);
			indices.Add(currentVerticeIndex + 3);
			indices.Add(currentVerticeIndex + 3);
			indices.Add(currentVerticeIndex);
			indices.Add(currentVerticeIndex + 1);
		}
		else
		{
			// Triangles (0,1,2) and (2,3,0), sharing the 0-2 diagonal.
			indices.Add(currentVerticeIndex);
			indices.Add(currentVerticeIndex + 1);
			indices.Add(currentVerticeIndex + 2);
			indices.Add(currentVerticeIndex + 2);
			indices.Add(currentVerticeIndex + 3);
			indices.Add(currentVerticeIndex);
		}
		// Atlas rectangle for this block and face. Each UV is pulled 0.001 inside it so filtering
		// does not reach the neighbouring atlas tile.
		Rect uvRect = BlockMaterialHolder.GetUVRect(blockType, (byte)blockFace);
		BetterList<Vector2> uvs = GetUvs(chunk);
		// UVs follow vertex order: 0 at the rectangle's lower-left, 1 upper-left, 2 upper-right, 3
		// lower-right.
		uvs.Add(new Vector2(uvRect.x + 0.001f, uvRect.y + 0.001f));
		uvs.Add(new Vector2(uvRect.x + 0.001f, uvRect.y + uvRect.height - 0.001f));
		uvs.Add(new Vector2(uvRect.x + uvRect.width - 0.001f, uvRect.y + uvRect.height - 0.001f));
		uvs.Add(new Vector2(uvRect.x + uvRect.width - 0.001f, uvRect.y + 0.001f));
		// Advance this bucket's counter by four. Without it, the next quad's indices would point
		// at this quad's vertices.
		AddVerticeIndex(chunk);
	}

	/// <summary>
	/// Emits one quad with one colour on all four vertices and no occlusion, the path used by every
	/// shaped block. UVs come from setUV when isSetUV is set, otherwise from the atlas, mirrored
	/// when isReverseUV_U is set. offset pulls the UVs further inside the tile, as a fraction of
	/// its width, so thin parts sample a smaller piece of the texture.
	/// </summary>
	private void AddBlockFaceSimple(Vector3 pos1, Vector3 pos2, Vector3 pos3, Vector3 pos4, float faceLightFactor, Chunk chunk, BlockType blockType, int uvIndex, byte blockLight, float offset = 0f)
	{
		// Selects the texture bucket before any buffer is touched.
		chunk.genTextureIndex = BlockMaterialHolder.blockMaterials[(int)blockType].textureIndexs[0];
		int currentVerticeIndex = GetCurrentVerticeIndex(chunk);
		float num = faceLightFactor * lightValue[blockLight];
		// Base inset from each tile edge.
		float num2 = 0.001f;
		BetterList<Vector3> vertices = GetVertices(chunk);
		vertices.Add(pos1);
		vertices.Add(pos2);
		vertices.Add(pos3);
		vertices.Add(pos4);
		// Tint in RGB and flat brightness in alpha, identical for all four vertices.
		Color color = blockColorMultiplier;
		color.a = num;
		BetterList<Color32> colors = GetColors(chunk);
		colors.Add(color);
		colors.Add(color);
		colors.Add(color);
		colors.Add(color);
		BetterList<int> indices = GetIndices(chunk);
		indices.Add(currentVerticeIndex);
		indices.Add(currentVerticeIndex + 1);
		indices.Add(currentVerticeIndex + 2);
		indices.Add(currentVerticeIndex + 2);
		indices.Add(currentVerticeIndex + 3);
		indices.Add(currentVerticeIndex);
		Rect uvRect = BlockMaterialHolder.GetUVRect(blockType, uvIndex);
		BetterList<Vector2> uvs = GetUvs(chunk);
		// Fixed UV on all four vertices. For fluids this carries a direction, not an atlas
		// position.
		if (isSetUV)
		{
			for (int i = 0; i < 4; i++)
			{
				uvs.Add(setUV);
			}
		}
		else if (isReverseUV_U)
		{
			// Mirrored: vertices 0 and 1 take the right edge, 2 and 3 the left. The inset on both
			// axes grows by offset times tile width. For example, offset 0.2 on a tile 0.0625 wide
			// gives 0.001 + 0.0125 = 0.0135.
			offset = uvRect.width * offset;
			num2 += offset;
			uvs.Add(new Vector2(uvRect.x + uvRect.width - num2, uvRect.y + num2));
			uvs.Add(new Vector2(uvRect.x + uvRect.width - num2, uvRect.y + uvRect.height - num2));
			uvs.Add(new Vector2(uvRect.x + num2, uvRect.y + uvRect.height - num2));
			uvs.Add(new Vector2(uvRect.x + num2, uvRect.y + num2));
		}
		else
		{
			// Unmirrored: same inset rule, with vertex 0 at the tile's lower-left and the order
			// going up, right, then down.
			offset = uvRect.width * offset;
			num2 += offset;
			uvs.Add(new Vector2(uvRect.x + num2, uvRect.y + num2));
			uvs.Add(new Vector2(uvRect.x + num2, uvRect.y + uvRect.height - num2));
			uvs.Add(new Vector2(uvRect.x + uvRect.width - num2, uvRect.y + uvRect.height - num2));
			uvs.Add(new Vector2(uvRect.x + uvRect.width - num2, uvRect.y + num2));
		}
		// Advance the bucket's vertex counter by four.
		AddVerticeIndex(chunk);
	}

	/// <summary>
	/// Builds a chair from five boxes, each drawn as six quads. The sides use Chair UV index 1, the
	/// top index 0 and the bottom index 2, with top and bottom cropped by 0.2 of the tile width.
	/// Four 0.1 × 0.8 × 0.1 legs stand 0.18 from the centre in x and z, and a 0.55 × 0.1 × 0.55
	/// seat is centred 0.4 above the legs' centre. Metadata is not read, so the chair has no
	/// facing.
	/// </summary>
	public void AddChair(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		// Centre in x and z at the cell's base height. blockPosList is centred on the origin, so
		// each scaled box straddles this point.
		Vector3 centerPos = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		float num = 0.1f;
		float num2 = 0.8f;
		// Leg scale: the scaled corners span ±0.05 in x and z and ±0.4 in y.
		Vector3 v = new Vector3(num, num2, num);
		Vector3 centerPos2 = centerPos;
		centerPos2.x -= 0.18f;
		centerPos2.z -= 0.18f;
		// Face order for every box here: +Z, -Z, -X, +X, top, bottom.
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[4], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, 1f, chunk, BlockType.Chair, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 2, blockLight, 0.2f);
		// Second leg, at -x and +z from the centre.
		centerPos2 = centerPos;
		centerPos2.x -= 0.18f;
		centerPos2.z += 0.18f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[4], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, 1f, chunk, BlockType.Chair, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 2, blockLight, 0.2f);
		// Third leg, at +x and -z.
		centerPos2 = centerPos;
		centerPos2.x += 0.18f;
		centerPos2.z -= 0.18f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[4], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, 1f, chunk, BlockType.Chair, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 2, blockLight, 0.2f);
		// Fourth leg, at +x and +z.
		centerPos2 = centerPos;
		centerPos2.x += 0.18f;
		centerPos2.z += 0.18f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[4], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos2, Vector3.Scale(blockPosList[5], v) + centerPos2, Vector3.Scale(blockPosList[6], v) + centerPos2, Vector3.Scale(blockPosList[2], v) + centerPos2, 1f, chunk, BlockType.Chair, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos2, Vector3.Scale(blockPosList[0], v) + centerPos2, Vector3.Scale(blockPosList[3], v) + centerPos2, Vector3.Scale(blockPosList[7], v) + centerPos2, 1f, chunk, BlockType.Chair, 2, blockLight, 0.2f);
		// Seat scale: 0.55 across and 0.1 thick.
		num2 = 0.55f;
		v = new Vector3(num2, num, num2);
		// With its centre raised 0.4, the seat spans y+0.35 to y+0.45, around the legs' top ends.
		centerPos.y += 0.4f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Chair, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Chair, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Chair, 2, blockLight, 0.2f);
	}

	/// <summary>
	/// Draws one box 0.6 × 0.6 × 0.15 with Clock UV index 1 on the sides, 0 on top and 2
	/// underneath, the top and bottom cropped by 0.2. Its centre is (x-0.25, y, z), so it spans
	/// x-0.55..x+0.05, y-0.3..y+0.3 and z-0.075..z+0.075. Metadata is not read.
	/// </summary>
	public void AddClock(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 centerPos = new Vector3(x, y, z);
		Vector3 v = new Vector3(0.6f, 0.6f, 0.15f);
		centerPos.x -= 0.25f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Clock, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Clock, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Clock, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Clock, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Clock, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Clock, 2, blockLight, 0.2f);
	}

	/// <summary>
	/// Draws two vertical planes crossing diagonally through the cell, each double-sided by drawing
	/// it twice with opposite winding. metaData chooses the UV index. The tint comes from the
	/// block's ColorMultiplier for the biome at local (x, z) and is reset to white at the end, so
	/// faces drawn later are untinted.
	/// </summary>
	public void AddCrossFace(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, int metaData = 0)
	{
		blockColorMultiplier = Block.blocks[(int)type].ColorMultiplier(Biome.biomeList[chunk.GetBiomeAt(x, z)], type);
		Vector3 vector = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		// WaterLily is lowered by 0.25 below the cell base.
		if (type == BlockType.WaterLily)
		{
			vector -= Vector3.up * 0.25f;
		}
		// Horizontal jitter from LCG.GenerateBlockLocalRandomPos, whose only inputs are the chunk
		// and world block x and z. The result is halved before it is added.
		Vector2 vector2 = LCG.GenerateBlockLocalRandomPos(chunk.chunkX, chunk.chunkZ, blockX, blockZ);
		vector += new Vector3(vector2.x * 0.5f, 0f, vector2.y * 0.5f);
		// Plane along the diagonal from corner (-,-) to (+,+), front then back.
		AddBlockFaceSimple(blockBottomPosList[0] + vector, blockBottomPosList[4] + vector, blockBottomPosList[6] + vector, blockBottomPosList[2] + vector, 1f, chunk, type, metaData, blockLight);
		AddBlockFaceSimple(blockBottomPosList[2] + vector, blockBottomPosList[6] + vector, blockBottomPosList[4] + vector, blockBottomPosList[0] + vector, 1f, chunk, type, metaData, blockLight);
		// Plane along the other diagonal, from (+,-) to (-,+), front then back.
		AddBlockFaceSimple(blockBottomPosList[1] + vector, blockBottomPosList[7] + vector, blockBottomPosList[5] + vector, blockBottomPosList[3] + vector, 1f, chunk, type, metaData, blockLight);
		AddBlockFaceSimple(blockBottomPosList[3] + vector, blockBottomPosList[5] + vector, blockBottomPosList[7] + vector, blockBottomPosList[1] + vector, 1f, chunk, type, metaData, blockLight);
		// Clear the tint for whatever is drawn next.
		blockColorMultiplier = Color.white;
	}

	/// <summary>
	/// Draws one half of a door as a thin slab inside the cell. Metadata 1..4 choose the wall the
	/// slab lies against, and 5..8 reuse the same walls with different mirroring. The door type
	/// decides whether the bottom cap or the top cap is drawn. Then the four vertical faces follow:
	/// the broad faces use the Side texture, the narrow edges the Top texture. Metadata 0, or any
	/// value that does not reduce to 1..4, draws nothing.
	/// </summary>
	public void AddDoor(Chunk chunk, BlockType blockType, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		// 5 becomes 1, 6 becomes 2, and so on. Only the mirroring checks below still read the raw
		// metadata.
		int side = blockMetaData;
		if (side > 4)
		{
			side -= 4;
		}
		Vector3 offset = new Vector3(x, y, z);
		// Refill from the unit cube every call, since the previous door's moved vertices are still
		// in the array.
		for (int i = 0; i < 8; i++)
		{
			doorVerticlePos[i] = blockVerticlePos[i] + offset;
		}
		// WoodDoor and IronDoor count as the lower half and draw a bottom. Any other type counts
		// as the upper half and draws a top.
		bool isLowerHalf = blockType == BlockType.WoodDoor || blockType == BlockType.IronDoor;
		bool isUpperHalf = !isLowerHalf;
		// Squash the cell to a 0.1-thick slab by moving one side's four vertices 0.9 inward. Side
		// 1 keeps z 0.9..1, side 2 z 0..0.1, side 3 x 0.9..1 and side 4 x 0..0.1.
		switch (side)
		{
		case 1:
			doorVerticlePos[0].z += 0.9f;
			doorVerticlePos[1].z += 0.9f;
			doorVerticlePos[4].z += 0.9f;
			doorVerticlePos[5].z += 0.9f;
			break;
		case 2:
			doorVerticlePos[2].z -= 0.9f;
			doorVerticlePos[3].z -= 0.9f;
			doorVerticlePos[6].z -= 0.9f;
			doorVerticlePos[7].z -= 0.9f;
			break;
		case 3:
			doorVerticlePos[0].x += 0.9f;
			doorVerticlePos[2].x += 0.9f;
			doorVerticlePos[4].x += 0.9f;
			doorVerticlePos[6].x += 0.9f;
			break;
		case 4:
			doorVerticlePos[1].x -= 0.9f;
			doorVerticlePos[3].x -= 0.9f;
			doorVerticlePos[5].x -= 0.9f;
			doorVerticlePos[7].x -= 0.9f;
			break;
		default:
			return;
		}
		// Caps: slabs along x (sides 1 and 2) and along z (sides 3 and 4) list the same corners
		// from different starting points, which turns the texture a quarter turn to follow the
		// slab.
		switch (side)
		{
		case 1:
		case 2:
			if (isLowerHalf)
			{
				AddBlockFaceSimple(doorVerticlePos[0], doorVerticlePos[1], doorVerticlePos[3], doorVerticlePos[2], 1f, chunk, blockType, 2, blockLight);
			}
			// Caps never mirror. The flag is kept clear for the vertical faces that follow.
			isReverseUV_U = false;
			if (isUpperHalf)
			{
				AddBlockFaceSimple(doorVerticlePos[6], doorVerticlePos[7], doorVerticlePos[5], doorVerticlePos[4], 1f, chunk, blockType, 0, blockLight);
			}
			isReverseUV_U = false;
			break;
		default:
			if (isLowerHalf)
			{
				AddBlockFaceSimple(doorVerticlePos[1], doorVerticlePos[3], doorVerticlePos[2], doorVerticlePos[0], 1f, chunk, blockType, 2, blockLight);
			}
			isReverseUV_U = false;
			if (isUpperHalf)
			{
				AddBlockFaceSimple(doorVerticlePos[4], doorVerticlePos[6], doorVerticlePos[7], doorVerticlePos[5], 1f, chunk, blockType, 0, blockLight);
			}
			isReverseUV_U = false;
			break;
		}
		// Vertical faces: each mirrors for its own pair of raw metadata values, one from 1..4 and
		// one from 5..8. Example: metadata 6 reduces to side 2, a slab at z 0..0.1, and mirrors
		// the -Z face.
		BlockFace face = BlockFace.Side;
		switch (blockMetaData)
		{
		case 3:
		case 8:
			isReverseUV_U = true;
			break;
		}
		if (side == 1 || side == 2)
		{
			face = BlockFace.Top;
		}
		// Low-x face (corners with x bit 0). It is a narrow edge for sides 1 and 2, so it takes
		// the Top texture there.
		AddBlockFaceSimple(doorVerticlePos[2], doorVerticlePos[6], doorVerticlePos[4], doorVerticlePos[0], 1f, chunk, blockType, (byte)face, blockLight);
		isReverseUV_U = false;
		face = BlockFace.Side;
		if (blockMetaData == 4 || blockMetaData == 7)
		{
			isReverseUV_U = true;
		}
		if (side == 1 || side == 2)
		{
			face = BlockFace.Top;
		}
		// High-x face, mirrored for metadata 4 and 7.
		AddBlockFaceSimple(doorVerticlePos[1], doorVerticlePos[5], doorVerticlePos[7], doorVerticlePos[3], 1f, chunk, blockType, (byte)face, blockLight);
		isReverseUV_U = false;
		face = BlockFace.Side;
		// Low-z face, mirrored for 1 and 6. It is a narrow edge for sides 3 and 4.
		if (blockMetaData == 1 || blockMetaData == 6)
		{
			isReverseUV_U = true;
		}
		if (side == 3 || side == 4)
		{
			face = BlockFace.Top;
		}
		AddBlockFaceSimple(doorVerticlePos[0], doorVerticlePos[4], doorVerticlePos[5], doorVerticlePos[1], 1f, chunk, blockType, (byte)face, blockLight);
		isReverseUV_U = false;
		face = BlockFace.Side;
		// High-z face, mirrored for 2 and 5.
		if (blockMetaData == 2 || blockMetaData == 5)
		{
			isReverseUV_U = true;
		}
		if (side == 3 || side == 4)
		{
			face = BlockFace.Top;
		}
		AddBlockFaceSimple(doorVerticlePos[3], doorVerticlePos[7], doorVerticlePos[6], doorVerticlePos[2], 1f, chunk, blockType, (byte)face, blockLight);
		// Leave mirroring off for whatever is drawn next.
		isReverseUV_U = false;
	}

	/// <summary>
	/// Draws a 0.2 × 1 × 0.2 post at the cell centre. Then, for each metadata bit, it draws three
	/// rails toward one side: bit 1 toward -X, 2 toward +Z, 4 toward +X and 8 toward -Z. Each rail
	/// is 0.5 long and 0.1 square and runs from the centre to the cell edge. Its inner end face,
	/// buried in the post, is not drawn. Example: metadata 5 draws rails toward both -X and +X.
	/// </summary>
	public void AddFence(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 centerPos = new Vector3(x, y, z) + new Vector3(0.5f, 0.5f, 0.5f);
		float scale = 0.2f;
		// Post faces: UV index 1 on the sides, 0 on top and 2 underneath, with the top and bottom
		// cropped by 0.2.
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[7], scale) + centerPos, ScaleVectorXZ(blockPosList[6], scale) + centerPos, ScaleVectorXZ(blockPosList[5], scale) + centerPos, ScaleVectorXZ(blockPosList[4], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[0], scale) + centerPos, ScaleVectorXZ(blockPosList[1], scale) + centerPos, ScaleVectorXZ(blockPosList[2], scale) + centerPos, ScaleVectorXZ(blockPosList[3], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[4], scale) + centerPos, ScaleVectorXZ(blockPosList[5], scale) + centerPos, ScaleVectorXZ(blockPosList[1], scale) + centerPos, ScaleVectorXZ(blockPosList[0], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[3], scale) + centerPos, ScaleVectorXZ(blockPosList[2], scale) + centerPos, ScaleVectorXZ(blockPosList[6], scale) + centerPos, ScaleVectorXZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[1], scale) + centerPos, ScaleVectorXZ(blockPosList[5], scale) + centerPos, ScaleVectorXZ(blockPosList[6], scale) + centerPos, ScaleVectorXZ(blockPosList[2], scale) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
		AddBlockFaceSimple(ScaleVectorXZ(blockPosList[4], scale) + centerPos, ScaleVectorXZ(blockPosList[0], scale) + centerPos, ScaleVectorXZ(blockPosList[3], scale) + centerPos, ScaleVectorXZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
		// Each set bit adds three rails on that side; any combination of the four bits is drawn.
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		// Post centre, kept so each rail group starts from it.
		Vector3 vector = centerPos;
		if ((blockMetaData & 1) != 0)
		{
			// Rail centre 0.25 toward -X. With a half-length of 0.25, the rail reaches from the
			// post centre to the cell's -X edge.
			centerPos = vector - Vector3.right * 0.25f;
			scale = 0.1f;
			// Start 0.6 up and step down 0.3 before each rail, which places the rails at y+0.8,
			// y+0.5 and y+0.2.
			centerPos += Vector3.up * 0.6f;
			for (int i = 0; i < 3; i++)
			{
				centerPos -= Vector3.up * 0.3f;
				// Faces: +Z, -Z, the -X end at the cell edge, top and bottom. The +X end inside
				// the post is left out.
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[7], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[6], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[5], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[4], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[0], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[1], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[2], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[3], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[4], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[5], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[1], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[0], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[1], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[5], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[6], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[2], scale) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[4], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[0], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[3], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
			}
		}
		if ((blockMetaData & 2) != 0)
		{
			// Rails toward +Z. ScaleVectorXYHalfZ makes them long in z, and the -Z end inside the
			// post is left out.
			centerPos = vector + Vector3.forward * 0.25f;
			scale = 0.1f;
			centerPos += Vector3.up * 0.6f;
			for (int j = 0; j < 3; j++)
			{
				centerPos -= Vector3.up * 0.3f;
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[7], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[6], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[5], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[4], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[4], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[5], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[1], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[0], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[3], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[2], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[6], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[1], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[5], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[6], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[2], scale) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[4], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[0], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[3], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
			}
		}
		if ((blockMetaData & 4) != 0)
		{
			// Rails toward +X, with the -X end inside the post left out.
			centerPos = vector + Vector3.right * 0.25f;
			scale = 0.1f;
			centerPos += Vector3.up * 0.6f;
			for (int k = 0; k < 3; k++)
			{
				centerPos -= Vector3.up * 0.3f;
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[7], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[6], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[5], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[4], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[0], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[1], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[2], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[3], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[3], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[2], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[6], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[1], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[5], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[6], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[2], scale) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorYZHalfX(blockPosList[4], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[0], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[3], scale) + centerPos, ScaleVectorYZHalfX(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
			}
		}
		if ((blockMetaData & 8) != 0)
		{
			// Rails toward -Z, with the +Z end inside the post left out.
			centerPos = vector - Vector3.forward * 0.25f;
			scale = 0.1f;
			centerPos += Vector3.up * 0.6f;
			for (int l = 0; l < 3; l++)
			{
				centerPos -= Vector3.up * 0.3f;
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[0], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[1], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[2], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[3], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[4], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[5], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[1], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[0], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[3], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[2], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[6], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[1], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[5], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[6], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[2], scale) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(ScaleVectorXYHalfZ(blockPosList[4], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[0], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[3], scale) + centerPos, ScaleVectorXYHalfZ(blockPosList[7], scale) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
			}
		}
	}

	/// <summary>
	/// Draws two 0.15 × 0.8 × 0.15 posts at opposite cell edges, then gate panels by metadata. 1
	/// and 2 draw a closed panel along x, 3 and 4 along z. 5 and 6 draw two open leaves hinged at
	/// the x-posts, swung toward -Z or +Z. 7 and 8 draw leaves hinged at the z-posts, swung toward
	/// -X or +X. Other metadata leaves both posts unshifted at the centre and draws no panel.
	/// </summary>
	public void AddFenceGate(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 centerPos = new Vector3(x, y, z) + new Vector3(0.5f, 0.5f, 0.5f);
		float num = 0.15f;
		float num2 = 0.8f;
		Vector3 v = new Vector3(num, num2, num);
		Vector3 vector = centerPos;
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		// 0.425 puts each post's outer face on the cell edge: 0.425 + 0.075 = 0.5.
		switch (blockMetaData)
		{
		case 1:
		case 2:
		case 5:
		case 6:
			centerPos.x = vector.x - 0.425f;
			break;
		case 3:
		case 4:
		case 7:
		case 8:
			centerPos.z = vector.z - 0.425f;
			break;
		}
		// First post, 0.425 toward the negative side. Its top and bottom are cropped by 0.2.
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
		switch (blockMetaData)
		{
		case 1:
		case 2:
		case 5:
		case 6:
			centerPos.x = vector.x + 0.425f;
			break;
		case 3:
		case 4:
		case 7:
		case 8:
			centerPos.z = vector.z + 0.425f;
			break;
		}
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
		// Closed along x: a 1 × 0.5 × 0.1 panel at the centre, spanning y+0.25..y+0.75. Its x
		// ends, which meet the posts, are not drawn.
		if (blockMetaData == 1 || blockMetaData == 2)
		{
			centerPos = vector;
			v = new Vector3(1f, 0.5f, 0.1f);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
		}
		else if (blockMetaData == 3 || blockMetaData == 4)
		{
			// Closed along z: the same panel turned, with its z ends left out.
			centerPos = vector;
			v = new Vector3(0.1f, 0.5f, 1f);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
			AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
		}
		else if (blockMetaData == 5)
		{
			// Open leaves: the first at x-0.425, z-0.25. At i=1, adding 0.85 moves the second to
			// x+0.425. Each leaf spans from the cell's -Z edge to the centre line.
			centerPos = vector + new Vector3(-0.425f, 0f, -0.25f);
			v = new Vector3(0.1f, 0.5f, 0.5f);
			for (int i = 0; i < 2; i++)
			{
				centerPos.x += 0.85f * i;
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			}
		}
		else if (blockMetaData == 6)
		{
			// Like metadata 5, but the leaves reach toward +Z.
			centerPos = vector + new Vector3(-0.425f, 0f, 0.25f);
			v = new Vector3(0.1f, 0.5f, 0.5f);
			for (int j = 0; j < 2; j++)
			{
				centerPos.x += 0.85f * j;
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			}
		}
		else if (blockMetaData == 7)
		{
			// Leaves at z-0.425 and z+0.425, reaching toward -X. The loop moves the second one by
			// 0.85 in z.
			centerPos = vector + new Vector3(-0.25f, 0f, -0.425f);
			v = new Vector3(0.5f, 0.5f, 0.1f);
			for (int k = 0; k < 2; k++)
			{
				centerPos.z += 0.85f * k;
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			}
		}
		else
		{
			// Metadata outside 1..8 stops here, after the posts.
			if (blockMetaData != 8)
			{
				return;
			}
			// Leaves at z-0.425 and z+0.425, reaching toward +X.
			centerPos = vector + new Vector3(0.25f, 0f, -0.425f);
			v = new Vector3(0.5f, 0.5f, 0.1f);
			for (int l = 0; l < 2; l++)
			{
				centerPos.z += 0.85f * l;
				AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Fence, 0, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Fence, 2, blockLight, 0.2f);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
				AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Fence, 1, blockLight);
			}
		}
	}

	/// <summary>
	/// Draws flames as double-sided quads whose top edges lean inward. If the block below neither
	/// has a solid top nor can catch fire, only the sides next to flammable neighbours (±Z, ±X and
	/// the block above) get a quad. Otherwise all four sides get one, and crossed planes from
	/// AddCrossFace fill the middle.
	/// </summary>
	public void AddFire(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		// Cell base centre.
		Vector3 vector = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		float d = 0.5f;
		// vector2 places a plane 0.5 from the centre, and vector3 moves its top edge 0.2 toward
		// the centre. These first values set up the -Z plane, which the supported draw below
		// reuses unchanged.
		Vector3 vector2 = vector + new Vector3(0f, 0f, 0f - d);
		float num = 0.2f;
		Vector3 vector3 = new Vector3(0f, 0f, num);
		// Neighbour tests take world coordinates through Block.fire and the map.
		if (!Block.fire.DoesBlockHaveSolidTopSurface(map, blockX, blockY - 1, blockZ) && !Block.fire.CanBlockCatchFire(map, blockX, blockY - 1, blockZ))
		{
			// -Z neighbour flammable: draw the leaning -Z plane both ways.
			if (Block.fire.CanBlockCatchFire(map, blockX, blockY, blockZ - 1))
			{
				AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
				AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
			}
			if (Block.fire.CanBlockCatchFire(map, blockX, blockY, blockZ + 1))
			{
				vector3 = new Vector3(0f, 0f, 0f - num);
				vector2 = vector + new Vector3(0f, 0f, d);
				AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
				AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
			}
			if (Block.fire.CanBlockCatchFire(map, blockX - 1, blockY, blockZ))
			{
				vector3 = new Vector3(num, 0f, 0f);
				vector2 = vector + new Vector3(0f - d, 0f, 0f);
				AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
				AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
			}
			if (Block.fire.CanBlockCatchFire(map, blockX + 1, blockY, blockZ))
			{
				vector3 = new Vector3(0f - num, 0f, 0f);
				vector2 = vector + new Vector3(d, 0f, 0f);
				AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
				AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
			}
			// Flammable block above: a sloped quad just under it, with its +X edge at full height
			// and its -X edge dropped by 0.2.
			if (Block.fire.CanBlockCatchFire(map, blockX, blockY + 1, blockZ))
			{
				vector3 = new Vector3(0f, 0f - num, 0f);
				vector2 = vector + new Vector3(0f, 1f, 0f);
				AddBlockFaceSimple(blockFacePosList_Y[3] + vector2, blockFacePosList_Y[2] + vector2, blockFacePosList_Y[1] + vector2 + vector3, blockFacePosList_Y[0] + vector2 + vector3, 1f, chunk, BlockType.Fire, 1, blockLight);
				AddBlockFaceSimple(blockFacePosList_Y[1] + vector2, blockFacePosList_Y[0] + vector2, blockFacePosList_Y[3] + vector2 + vector3, blockFacePosList_Y[2] + vector2 + vector3, 1f, chunk, BlockType.Fire, 1, blockLight);
			}
			// Fire without support ends here, with no crossed planes.
			return;
		}
		// Supported fire: all four leaning sides, starting with the -Z plane set up at the top.
		AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		vector3 = new Vector3(0f, 0f, 0f - num);
		vector2 = vector + new Vector3(0f, 0f, d);
		AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2 + vector3, blockFacePosList_Z[1] + vector2 + vector3, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		vector3 = new Vector3(num, 0f, 0f);
		vector2 = vector + new Vector3(0f - d, 0f, 0f);
		AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		vector3 = new Vector3(0f - num, 0f, 0f);
		vector2 = vector + new Vector3(d, 0f, 0f);
		AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2 + vector3, blockFacePosList_X[1] + vector2 + vector3, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Fire, 1, blockLight);
		// Crossed planes through the centre. This also leaves the tint reset to white.
		AddCrossFace(chunk, BlockType.Fire, blockX, blockY, blockZ, x, y, z, blockLight);
	}

	/// <summary>
	/// Draws a full cube face by face, leaving out each face whose neighbour is Glass. The test
	/// always compares with BlockType.Glass, whatever blockType is passed, and blockType only
	/// selects the texture. All faces use UV index 0.
	/// </summary>
	public void AddGlass(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, BlockType blockType)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		Vector3 v = new Vector3(1f, 1f, 1f);
		// Bottom face (corners 0..3), kept when nothing is below or the block below is not Glass.
		if (!map.IsBlockExist(blockX, blockY - 1, blockZ) || map.GetBlockType(blockX, blockY - 1, blockZ) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + offset, Vector3.Scale(blockBottomPosList[1], v) + offset, Vector3.Scale(blockBottomPosList[2], v) + offset, Vector3.Scale(blockBottomPosList[3], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY + 1, blockZ) || map.GetBlockType(blockX, blockY + 1, blockZ) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
		setUV = Vector2.zero;
		// Sides follow: +Z, -Z, -X, then +X, each tested against the neighbour on that side.
		if (!map.IsBlockExist(blockX, blockY, blockZ + 1) || map.GetBlockType(blockX, blockY, blockZ + 1) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[2], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[3], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY, blockZ - 1) || map.GetBlockType(blockX, blockY, blockZ - 1) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[1], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX - 1, blockY, blockZ) || map.GetBlockType(blockX - 1, blockY, blockZ) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[3], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[0], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX + 1, blockY, blockZ) || map.GetBlockType(blockX + 1, blockY, blockZ) != BlockType.Glass)
		{
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[1], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[2], v) + offset, 1f, chunk, blockType, 0, blockLight);
		}
	}

	/// <summary>
	/// Draws one quad against the wall chosen by metadata: 1 is the -Z wall, 2 +Z, 3 +X, 4 -X.
	/// Other values draw nothing.
	/// </summary>
	public void AddLadder(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		// Shrinking x and z to 0.9 sets the quad 0.05 inside the wall. For example, metadata 1
		// places it at z+0.05.
		Vector3 v = new Vector3(0.9f, 1f, 0.9f);
		switch (blockMetaData)
		{
		case 1:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[1], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[0], v) + offset, 1f, chunk, BlockType.Ladder, 1, blockLight);
			break;
		case 2:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[3], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[2], v) + offset, 1f, chunk, BlockType.Ladder, 1, blockLight);
			break;
		case 3:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[2], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[1], v) + offset, 1f, chunk, BlockType.Ladder, 1, blockLight);
			break;
		case 4:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[3], v) + offset, 1f, chunk, BlockType.Ladder, 1, blockLight);
			break;
		}
	}

	/// <summary>
	/// Draws a flowing lava cell from waterFlowPosList, with top corners taken from the
	/// neighbouring lava levels. Each face is left out when the neighbour there is LavaFlow. All
	/// faces use fixed UVs instead of atlas ones: the flow direction (x, z) on the top and bottom,
	/// Vector2.up on z-facing sides and Vector2.right on x-facing sides.
	/// </summary>
	public void AddLavaFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		// Rewrites the y of top vertices 4..7 for this cell. It has to run before any face reads
		// them.
		FixLavaFlowVertexY(blockX, blockY, blockZ);
		int num = 0;
		// Lava below: the bottom switches to vertices 8..11 at y-0.2, so the side faces extend
		// down into it.
		if (map.IsBlockExist(blockX, blockY - 1, blockZ) && (map.GetBlockType(blockX, blockY - 1, blockZ) == BlockType.LavaStill || map.GetBlockType(blockX, blockY - 1, blockZ) == BlockType.LavaFlow))
		{
			num = 8;
		}
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		Vector3 v = new Vector3(1f, 1f, 1f);
		// Every face in this method takes setUV until the flag is cleared at the end.
		isSetUV = true;
		Vector3 flowDirection = Block.lavaFlow.GetFlowDirection(map, blockX, blockY, blockZ);
		setUV = new Vector2(flowDirection.x, flowDirection.z);
		// The bottom is left out only when the block below is LavaFlow, not LavaStill.
		if (!map.IsBlockExist(blockX, blockY - 1, blockZ) || map.GetBlockType(blockX, blockY - 1, blockZ) != BlockType.LavaFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[0 + num], v) + offset, Vector3.Scale(waterFlowPosList[1 + num], v) + offset, Vector3.Scale(waterFlowPosList[2 + num], v) + offset, Vector3.Scale(waterFlowPosList[3 + num], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY + 1, blockZ) || map.GetBlockType(blockX, blockY + 1, blockZ) != BlockType.LavaFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		// z-facing sides carry Vector2.up as their fixed UV.
		setUV = Vector2.up;
		if (!map.IsBlockExist(blockX, blockY, blockZ + 1) || map.GetBlockType(blockX, blockY, blockZ + 1) != BlockType.LavaFlow)
		{
			// +Z side: bottom corners from the chosen bottom ring, top corners 6 and 5 at the
			// heights set above.
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[2 + num], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[3 + num], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY, blockZ - 1) || map.GetBlockType(blockX, blockY, blockZ - 1) != BlockType.LavaFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[0 + num], v) + offset, Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, Vector3.Scale(waterFlowPosList[1 + num], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		// x-facing sides carry Vector2.right.
		setUV = Vector2.right;
		if (!map.IsBlockExist(blockX - 1, blockY, blockZ) || map.GetBlockType(blockX - 1, blockY, blockZ) != BlockType.LavaFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[3 + num], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[0 + num], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX + 1, blockY, blockZ) || map.GetBlockType(blockX + 1, blockY, blockZ) != BlockType.LavaFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[1 + num], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[2 + num], v) + offset, 1f, chunk, BlockType.LavaFlow, 0, blockLight);
		}
		// Clear the flag so later quads use atlas UVs again.
		isSetUV = false;
	}

	/// <summary>
	/// Draws all six faces of a still lava cell with its top at 0.8, without checking neighbours.
	/// It uses fixed UVs: (0, 1) on top and bottom, up on z-facing sides and right on x-facing
	/// sides.
	/// </summary>
	public void AddLavaStill(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		// Overwrites the shared top heights. A later flow cell resets them for itself before
		// drawing.
		for (int i = 4; i < 8; i++)
		{
			waterFlowPosList[i].y = 0.8f;
		}
		// Fixed UVs for every face until the flag is cleared at the end.
		isSetUV = true;
		setUV = new Vector2(0f, 1f);
		AddBlockFaceSimple(waterFlowPosList[0] + offset, waterFlowPosList[1] + offset, waterFlowPosList[2] + offset, waterFlowPosList[3] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[4] + offset, waterFlowPosList[5] + offset, waterFlowPosList[6] + offset, waterFlowPosList[7] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		setUV = Vector2.up;
		AddBlockFaceSimple(waterFlowPosList[2] + offset, waterFlowPosList[6] + offset, waterFlowPosList[5] + offset, waterFlowPosList[3] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[0] + offset, waterFlowPosList[4] + offset, waterFlowPosList[7] + offset, waterFlowPosList[1] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		setUV = Vector2.right;
		AddBlockFaceSimple(waterFlowPosList[3] + offset, waterFlowPosList[5] + offset, waterFlowPosList[4] + offset, waterFlowPosList[0] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[1] + offset, waterFlowPosList[7] + offset, waterFlowPosList[6] + offset, waterFlowPosList[2] + offset, 1f, chunk, BlockType.LavaStill, 0, blockLight);
		isSetUV = false;
	}

	/// <summary>
	/// Draws a two-sided surface at y+0.8 when the cell above in this chunk is not Water. The
	/// upward face uses UV index 0 and the downward one UV index 2. Nothing is drawn under Water.
	/// </summary>
	public void AddLiquid(Chunk chunk, BlockType type, int x, int y, int z, byte blockLight)
	{
		// Chunk-local lookup; other BlockTypes above still get the surface.
		if (chunk.GetBlockType(x, y + 1, z) != BlockType.Water)
		{
			Vector3 offset = new Vector3(x + 0.5f, y + 0.8f, z + 0.5f);
			// Corners 3,2,1,0 face up; the next call repeats them as 0,1,2,3 facing down.
			AddBlockFaceSimple(blockFacePosList_Y[3] + offset, blockFacePosList_Y[2] + offset, blockFacePosList_Y[1] + offset, blockFacePosList_Y[0] + offset, 1f, chunk, type, 0, blockLight);
			AddBlockFaceSimple(blockFacePosList_Y[0] + offset, blockFacePosList_Y[1] + offset, blockFacePosList_Y[2] + offset, blockFacePosList_Y[3] + offset, 1f, chunk, type, 2, blockLight);
		}
	}

	/// <summary>
	/// Places a Photo quad like AddLadder: metadata 1..4 picks the -Z, +Z, +X or -X wall, 0.05
	/// inside it, with UV index 1. Other values draw nothing.
	/// </summary>
	public void AddPhoto(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		Vector3 v = new Vector3(0.9f, 1f, 0.9f);
		switch (blockMetaData)
		{
		case 1:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[1], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[0], v) + offset, 1f, chunk, BlockType.Photo, 1, blockLight);
			break;
		case 2:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[3], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[2], v) + offset, 1f, chunk, BlockType.Photo, 1, blockLight);
			break;
		case 3:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[2], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[1], v) + offset, 1f, chunk, BlockType.Photo, 1, blockLight);
			break;
		case 4:
			AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[3], v) + offset, 1f, chunk, BlockType.Photo, 1, blockLight);
			break;
		}
	}

	/// <summary>
	/// Draws a cell-sized horizontal quad at heightOffset above the cell base, facing up.
	/// addBottomFace adds the reverse winding so the quad is also seen from below. Both use UV
	/// index 0.
	/// </summary>
	public void AddPlane(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, BlockType blockType, float heightOffset, bool addBottomFace, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, heightOffset, 0.5f);
		AddBlockFaceSimple(blockBottomPosList[3] + offset, blockBottomPosList[2] + offset, blockBottomPosList[1] + offset, blockBottomPosList[0] + offset, 1f, chunk, blockType, 0, blockLight);
		if (addBottomFace)
		{
			AddBlockFaceSimple(blockBottomPosList[0] + offset, blockBottomPosList[1] + offset, blockBottomPosList[2] + offset, blockBottomPosList[3] + offset, 1f, chunk, blockType, 0, blockLight);
		}
	}

	/// <summary>
	/// Draws a lower slab over the whole cell from y to y+0.5, then a half-cell step above it
	/// chosen by metadata: 1 covers z..z+0.5, 2 z+0.5..z+1, 3 x..x+0.5 and 4 x+0.5..x+1, each from
	/// y+0.5 to y+1. Both boxes use UV index 1 on the sides, 0 on top and 2 underneath.
	/// </summary>
	public void AddStairs(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, BlockType blockType)
	{
		// Slab centre at y+0.25 with half-height 0.25.
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0.25f, 0.5f);
		float num = 1f;
		float num2 = 0.5f;
		Vector3 v = new Vector3(num, num2, num);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[4], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + offset, Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, Vector3.Scale(blockPosList[3], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[0], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[7], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, 1f, chunk, blockType, 0, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + offset, Vector3.Scale(blockPosList[0], v) + offset, Vector3.Scale(blockPosList[3], v) + offset, Vector3.Scale(blockPosList[7], v) + offset, 1f, chunk, blockType, 2, blockLight);
		// Metadata picks the step's footprint and position.
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		num = 0.5f;
		// The step's centre height is 0.4 plus the 0.35 added below, 0.75, so it spans y+0.5..y+1.
		switch (blockMetaData)
		{
		case 1:
			v = new Vector3(1f, num, 0.5f);
			offset = new Vector3(x, y, z) + new Vector3(0.5f, 0.4f, 0.25f);
			break;
		case 2:
			v = new Vector3(1f, num, 0.5f);
			offset = new Vector3(x, y, z) + new Vector3(0.5f, 0.4f, 0.75f);
			break;
		case 3:
			v = new Vector3(0.5f, num, 1f);
			offset = new Vector3(x, y, z) + new Vector3(0.25f, 0.4f, 0.5f);
			break;
		case 4:
			v = new Vector3(0.5f, num, 1f);
			offset = new Vector3(x, y, z) + new Vector3(0.75f, 0.4f, 0.5f);
			break;
		}
		// Metadata outside 1..4 keeps the slab's scale and centre, so the second box is the whole
		// slab raised by 0.35.
		offset.y += 0.35f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[4], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + offset, Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, Vector3.Scale(blockPosList[3], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[0], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[7], v) + offset, 1f, chunk, blockType, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + offset, Vector3.Scale(blockPosList[5], v) + offset, Vector3.Scale(blockPosList[6], v) + offset, Vector3.Scale(blockPosList[2], v) + offset, 1f, chunk, blockType, 0, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + offset, Vector3.Scale(blockPosList[0], v) + offset, Vector3.Scale(blockPosList[3], v) + offset, Vector3.Scale(blockPosList[7], v) + offset, 1f, chunk, blockType, 2, blockLight);
	}

	/// <summary>
	/// Draws one central leg 0.15 × 0.8 × 0.15 from y+0.1 to y+0.9, then a full-cell 1 × 0.15 × 1
	/// top centred at y+0.85. Both boxes use UV index 1 on the sides, 0 on top and 2 underneath,
	/// without cropping. Metadata is not read.
	/// </summary>
	public void AddTable(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 centerPos = new Vector3(x, y, z) + new Vector3(0.5f, 0.5f, 0.5f);
		float num = 0.15f;
		float num2 = 0.8f;
		Vector3 v = new Vector3(num, num2, num);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Table, 0, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Table, 2, blockLight);
		// Top scale: full width, 0.15 thick.
		num2 = 1f;
		v = new Vector3(num2, num, num2);
		centerPos.y += 0.35f;
		AddBlockFaceSimple(Vector3.Scale(blockPosList[7], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[4], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Table, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[1], v) + centerPos, Vector3.Scale(blockPosList[5], v) + centerPos, Vector3.Scale(blockPosList[6], v) + centerPos, Vector3.Scale(blockPosList[2], v) + centerPos, 1f, chunk, BlockType.Table, 0, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockPosList[4], v) + centerPos, Vector3.Scale(blockPosList[0], v) + centerPos, Vector3.Scale(blockPosList[3], v) + centerPos, Vector3.Scale(blockPosList[7], v) + centerPos, 1f, chunk, BlockType.Table, 2, blockLight);
	}

	/// <summary>
	/// Positions the torch base and lean from metadata. Values 1..4 move the base 0.5 toward the
	/// -Z, +Z, +X or -X wall and 0.2 up, and shift the top 0.3 back toward the centre. Other values
	/// stand it upright at the cell base centre.
	/// </summary>
	public void AddTorch(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 vector = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		Vector3 vector2 = new Vector3(0f, 0f, 0f);
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		float num = 0.5f;
		float num2 = 0.2f;
		float num3 = 0.3f;
		// Example: metadata 1 puts the base at z-0.5 and leans the top 0.3 toward +z.
		switch (blockMetaData)
		{
		case 1:
			vector += new Vector3(0f, num2, 0f - num);
			vector2 += new Vector3(0f, 0f, num3);
			break;
		case 2:
			vector += new Vector3(0f, num2, num);
			vector2 += new Vector3(0f, 0f, 0f - num3);
			break;
		case 3:
			vector += new Vector3(num, num2, 0f);
			vector2 += new Vector3(0f - num3, 0f, 0f);
			break;
		case 4:
			vector += new Vector3(0f - num, num2, 0f);
			vector2 += new Vector3(num3, 0f, 0f);
			break;
		}
		AddTorchImp(chunk, vector, vector2, blockLight);
	}

	/// <summary>
	/// Draws a 0.1 × 0.6 × 0.1 stick standing on centerPos. upOffset moves only the top four
	/// corners, so the sides shear into a lean while the base stays put.
	/// </summary>
	public void AddTorchImp(Chunk chunk, Vector3 centerPos, Vector3 upOffset, byte blockLight)
	{
		// Scaled corners span ±0.05 in x and z and 0..0.6 in y.
		Vector3 v = new Vector3(0.1f, 0.6f, 0.1f);
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + centerPos, Vector3.Scale(blockBottomPosList[1], v) + centerPos, Vector3.Scale(blockBottomPosList[2], v) + centerPos, Vector3.Scale(blockBottomPosList[3], v) + centerPos, 1f, chunk, BlockType.Torch, 2, blockLight);
		// Top cap, UV index 0. The bottom above used index 2, and the four sides below use index
		// 1.
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[4], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[5], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[6], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[7], v) + centerPos + upOffset, 1f, chunk, BlockType.Torch, 0, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[2], v) + centerPos, Vector3.Scale(blockBottomPosList[6], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[5], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[3], v) + centerPos, 1f, chunk, BlockType.Torch, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[0], v) + centerPos, Vector3.Scale(blockBottomPosList[4], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[7], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[1], v) + centerPos, 1f, chunk, BlockType.Torch, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[3], v) + centerPos, Vector3.Scale(blockBottomPosList[5], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[4], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[0], v) + centerPos, 1f, chunk, BlockType.Torch, 1, blockLight);
		AddBlockFaceSimple(Vector3.Scale(blockBottomPosList[1], v) + centerPos, Vector3.Scale(blockBottomPosList[7], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[6], v) + centerPos + upOffset, Vector3.Scale(blockBottomPosList[2], v) + centerPos, 1f, chunk, BlockType.Torch, 1, blockLight);
	}

	/// <summary>
	/// Draws a block with its top at the height fraction: the top with occlusion and smooth light,
	/// the four sides with a flat 0.8 face factor and no occlusion. The bottom is never drawn. The
	/// top and each side are left out when the neighbour there is the same blockType. Example:
	/// height 0.5 puts the top and the sides' upper edges at y+0.5.
	/// </summary>
	public void AddVarHeightCube(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, BlockType blockType, float height, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		Vector3 v = new Vector3(1f, height, 1f);
		if (!map.IsBlockExist(blockX, blockY + 1, blockZ) || map.GetBlockType(blockX, blockY + 1, blockZ) != blockType)
		{
			// Uses the Bottom direction's rows, whose offsets sample this block's own layer. Their
			// corner order (Zero, Forward, Right+Forward, Right) matches top vertices 4, 5, 6, 7,
			// so each AO and light value lands on the right vertex.
			CalculateAOList(AdjacentFaceDirection.Bottom, blockX, blockY, blockZ);
			// Goes through the Vector3 AddBlockFace, so the occlusion step here is 0.1.
			AddBlockFace(Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, 1f, chunk, blockType, BlockFace.Top, blockLight);
		}
		setUV = Vector2.zero;
		if (!map.IsBlockExist(blockX, blockY, blockZ + 1) || map.GetBlockType(blockX, blockY, blockZ + 1) != blockType)
		{
			// Lower corners stay unscaled at the cell base, and the upper corners are scaled down
			// to height.
			AddBlockFaceSimple(blockBottomPosList[2] + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, blockBottomPosList[3] + offset, 0.8f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY, blockZ - 1) || map.GetBlockType(blockX, blockY, blockZ - 1) != blockType)
		{
			AddBlockFaceSimple(blockBottomPosList[0] + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, blockBottomPosList[1] + offset, 0.8f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX - 1, blockY, blockZ) || map.GetBlockType(blockX - 1, blockY, blockZ) != blockType)
		{
			AddBlockFaceSimple(blockBottomPosList[3] + offset, Vector3.Scale(blockBottomPosList[5], v) + offset, Vector3.Scale(blockBottomPosList[4], v) + offset, blockBottomPosList[0] + offset, 0.8f, chunk, blockType, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX + 1, blockY, blockZ) || map.GetBlockType(blockX + 1, blockY, blockZ) != blockType)
		{
			AddBlockFaceSimple(blockBottomPosList[1] + offset, Vector3.Scale(blockBottomPosList[7], v) + offset, Vector3.Scale(blockBottomPosList[6], v) + offset, blockBottomPosList[2] + offset, 0.8f, chunk, blockType, 0, blockLight);
		}
	}

	/// <summary>
	/// Every quad adds four vertices to its bucket.
	/// </summary>
	private void AddVerticeIndex(Chunk chunk)
	{
		AddVerticeIndex(chunk, 4);
	}

	/// <summary>
	/// Per-texture vertex counter. GetCurrentVerticeIndex reads the same slot, so it must equal the
	/// number of vertices already in that bucket's list.
	/// </summary>
	private void AddVerticeIndex(Chunk chunk, int addCount)
	{
		chunk.genMeshVerticeIndexList[chunk.genTextureIndex] += addCount;
	}

	/// <summary>
	/// Draws a double-sided vine quad on each wall flagged in metadata: bit 1 the +Z wall, 2 -X, 4
	/// -Z and 8 +X, flush with the cell edge. Any combination of bits is drawn. The tint is taken
	/// from the biome at local (x, z) and reset to white afterwards.
	/// </summary>
	public void AddVine(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		BlockType blockType = BlockType.Vine;
		// Tint from Vine's ColorMultiplier for this column's biome, applied to every vine quad
		// below.
		blockColorMultiplier = Block.blocks[(byte)blockType].ColorMultiplier(Biome.biomeList[chunk.GetBiomeAt(x, z)], blockType);
		int blockMetaData = chunk.GetBlockMetaData(x, y, z);
		Vector3 vector = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		// Bit 1: the +Z wall, front and back.
		if ((blockMetaData & 1) != 0)
		{
			AddBlockFaceSimple(blockBottomPosList[2] + vector, blockBottomPosList[6] + vector, blockBottomPosList[5] + vector, blockBottomPosList[3] + vector, 1f, chunk, blockType, 0, blockLight);
			AddBlockFaceSimple(blockBottomPosList[3] + vector, blockBottomPosList[5] + vector, blockBottomPosList[6] + vector, blockBottomPosList[2] + vector, 1f, chunk, blockType, 0, blockLight);
		}
		if ((blockMetaData & 2) != 0)
		{
			AddBlockFaceSimple(blockBottomPosList[3] + vector, blockBottomPosList[5] + vector, blockBottomPosList[4] + vector, blockBottomPosList[0] + vector, 1f, chunk, blockType, 0, blockLight);
			AddBlockFaceSimple(blockBottomPosList[0] + vector, blockBottomPosList[4] + vector, blockBottomPosList[5] + vector, blockBottomPosList[3] + vector, 1f, chunk, blockType, 0, blockLight);
		}
		if ((blockMetaData & 4) != 0)
		{
			AddBlockFaceSimple(blockBottomPosList[0] + vector, blockBottomPosList[4] + vector, blockBottomPosList[7] + vector, blockBottomPosList[1] + vector, 1f, chunk, blockType, 0, blockLight);
			AddBlockFaceSimple(blockBottomPosList[1] + vector, blockBottomPosList[7] + vector, blockBottomPosList[4] + vector, blockBottomPosList[0] + vector, 1f, chunk, blockType, 0, blockLight);
		}
		if ((blockMetaData & 8) != 0)
		{
			AddBlockFaceSimple(blockBottomPosList[1] + vector, blockBottomPosList[7] + vector, blockBottomPosList[6] + vector, blockBottomPosList[2] + vector, 1f, chunk, blockType, 0, blockLight);
			AddBlockFaceSimple(blockBottomPosList[2] + vector, blockBottomPosList[6] + vector, blockBottomPosList[7] + vector, blockBottomPosList[1] + vector, 1f, chunk, blockType, 0, blockLight);
		}
		blockColorMultiplier = Color.white;
	}

	/// <summary>
	/// Water counterpart of AddLavaFlow. Water of any of the three types below lowers the bottom to
	/// vertices 8..11. Only WaterFlow neighbours cause a face to be left out. Side faces get a zero
	/// fixed UV, while the top and bottom carry the flow direction.
	/// </summary>
	public void AddWaterFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		// Rewrites top vertices 4..7 before any face reads them.
		FixWaterFlowVertexY(blockX, blockY, blockZ);
		int num = 0;
		// Water, WaterStill or WaterFlow below selects the lowered bottom ring.
		if (map.IsBlockExist(blockX, blockY - 1, blockZ) && (map.GetBlockType(blockX, blockY - 1, blockZ) == BlockType.WaterStill || map.GetBlockType(blockX, blockY - 1, blockZ) == BlockType.Water || map.GetBlockType(blockX, blockY - 1, blockZ) == BlockType.WaterFlow))
		{
			num = 8;
		}
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		Vector3 v = new Vector3(1f, 1f, 1f);
		isSetUV = true;
		Vector3 flowDirection = Block.waterFlow.GetFlowDirection(map, blockX, blockY, blockZ);
		setUV = new Vector2(flowDirection.x, flowDirection.z);
		// The bottom is left out only when the block below is WaterFlow.
		if (!map.IsBlockExist(blockX, blockY - 1, blockZ) || map.GetBlockType(blockX, blockY - 1, blockZ) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[0 + num], v) + offset, Vector3.Scale(waterFlowPosList[1 + num], v) + offset, Vector3.Scale(waterFlowPosList[2 + num], v) + offset, Vector3.Scale(waterFlowPosList[3 + num], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY + 1, blockZ) || map.GetBlockType(blockX, blockY + 1, blockZ) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		// All four sides share a zero fixed UV.
		setUV = Vector2.zero;
		if (!map.IsBlockExist(blockX, blockY, blockZ + 1) || map.GetBlockType(blockX, blockY, blockZ + 1) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[2 + num], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[3 + num], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX, blockY, blockZ - 1) || map.GetBlockType(blockX, blockY, blockZ - 1) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[0 + num], v) + offset, Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, Vector3.Scale(waterFlowPosList[1 + num], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX - 1, blockY, blockZ) || map.GetBlockType(blockX - 1, blockY, blockZ) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[3 + num], v) + offset, Vector3.Scale(waterFlowPosList[5], v) + offset, Vector3.Scale(waterFlowPosList[4], v) + offset, Vector3.Scale(waterFlowPosList[0 + num], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		if (!map.IsBlockExist(blockX + 1, blockY, blockZ) || map.GetBlockType(blockX + 1, blockY, blockZ) != BlockType.WaterFlow)
		{
			AddBlockFaceSimple(Vector3.Scale(waterFlowPosList[1 + num], v) + offset, Vector3.Scale(waterFlowPosList[7], v) + offset, Vector3.Scale(waterFlowPosList[6], v) + offset, Vector3.Scale(waterFlowPosList[2 + num], v) + offset, 1f, chunk, BlockType.WaterFlow, 0, blockLight);
		}
		// Clear the flag so later quads use atlas UVs.
		isSetUV = false;
	}

	/// <summary>
	/// Draws all six faces of a still water cell with its top at 0.8, without checking neighbours
	/// and with atlas UV index 0. It does not set isSetUV, so it relies on the flag already being
	/// clear.
	/// </summary>
	public void AddWaterStill(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 offset = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		// Overwrites the shared top heights. A later flow cell sets them again before drawing.
		for (int i = 4; i < 8; i++)
		{
			waterFlowPosList[i].y = 0.8f;
		}
		AddBlockFaceSimple(waterFlowPosList[0] + offset, waterFlowPosList[1] + offset, waterFlowPosList[2] + offset, waterFlowPosList[3] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[4] + offset, waterFlowPosList[5] + offset, waterFlowPosList[6] + offset, waterFlowPosList[7] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[2] + offset, waterFlowPosList[6] + offset, waterFlowPosList[5] + offset, waterFlowPosList[3] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[0] + offset, waterFlowPosList[4] + offset, waterFlowPosList[7] + offset, waterFlowPosList[1] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[3] + offset, waterFlowPosList[5] + offset, waterFlowPosList[4] + offset, waterFlowPosList[0] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
		AddBlockFaceSimple(waterFlowPosList[1] + offset, waterFlowPosList[7] + offset, waterFlowPosList[6] + offset, waterFlowPosList[2] + offset, 1f, chunk, BlockType.WaterStill, 0, blockLight);
	}

	/// <summary>
	/// Draws four double-sided vertical planes in a # pattern, 0.3 from the centre along z and
	/// along x, each a full unit wide and tall. Metadata, capped at 4, is the UV index, so growth
	/// values above 4 all use index 4's texture.
	/// </summary>
	public void AddWheat(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
	{
		Vector3 vector = new Vector3(x, y, z) + new Vector3(0.5f, 0f, 0.5f);
		// Example: metadata 6 gives UV index 4, and metadata 2 gives index 2.
		int val = Mathf.Min(4, chunk.GetBlockMetaData(x, y, z));
		float num = 0.3f;
		Vector3 vector2 = vector + new Vector3(0f, 0f, 0f - num);
		AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2, blockFacePosList_Z[2] + vector2, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2, blockFacePosList_Z[1] + vector2, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		vector2 = vector + new Vector3(0f, 0f, num);
		AddBlockFaceSimple(blockFacePosList_Z[0] + vector2, blockFacePosList_Z[1] + vector2, blockFacePosList_Z[2] + vector2, blockFacePosList_Z[3] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		AddBlockFaceSimple(blockFacePosList_Z[3] + vector2, blockFacePosList_Z[2] + vector2, blockFacePosList_Z[1] + vector2, blockFacePosList_Z[0] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		vector2 = vector + new Vector3(0f - num, 0f, 0f);
		AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2, blockFacePosList_X[2] + vector2, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2, blockFacePosList_X[1] + vector2, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		vector2 = vector + new Vector3(num, 0f, 0f);
		AddBlockFaceSimple(blockFacePosList_X[0] + vector2, blockFacePosList_X[1] + vector2, blockFacePosList_X[2] + vector2, blockFacePosList_X[3] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
		AddBlockFaceSimple(blockFacePosList_X[3] + vector2, blockFacePosList_X[2] + vector2, blockFacePosList_X[1] + vector2, blockFacePosList_X[0] + vector2, 1f, chunk, BlockType.Wheat, val, blockLight);
	}

	/// <summary>
	/// Fills the AO flags and, with smooth light on, the per-vertex light for a face in the given
	/// direction, using world lookups through map. For each vertex it averages the brightness of
	/// the cells around that corner that are not solid cubes. Vertex order follows blockOffset,
	/// which matches pointOffset, so the face must be emitted in that order.
	/// </summary>
	private void CalculateAOList(AdjacentFaceDirection direction, int blockX, int blockY, int blockZ)
	{
		int num = (int)direction;
		for (int i = 0; i < 4; i++)
		{
			// Side j and corner j both relative to the meshed cell's world position.
			isBlockFaceSideAOList[i] = IsBlockAO(blockX + sideAOOffset[num][i].x, blockY + sideAOOffset[num][i].y, blockZ + sideAOOffset[num][i].z);
			isBlockPointCornerAOList[i] = IsBlockAO(blockX + cornerAOOffset[num][i].x, blockY + cornerAOOffset[num][i].y, blockZ + cornerAOOffset[num][i].z);
		}
		// Without smooth light, only the AO flags are updated and blockPointLightList keeps its
		// old values.
		if (!isSmoothLight)
		{
			return;
		}
		for (int j = 0; j < 4; j++)
		{
			int num2 = 0;
			float num3 = 0f;
			for (int k = 0; k < 4; k++)
			{
				// Cell = meshed block + the vertex's corner offset + one of the four around-point
				// offsets.
				int num4 = blockX + blockOffset[num][j].x + blockOffsetAroundPoint[num][k].x;
				int num5 = blockY + blockOffset[num][j].y + blockOffsetAroundPoint[num][k].y;
				int num6 = blockZ + blockOffset[num][j].z + blockOffsetAroundPoint[num][k].z;
				// Only cells that hold a block and are not solid cubes add light.
				Block block = map.GetBlock(num4, num5, num6);
				if (block != null && !block.RenderAsNormalBlock())
				{
					num2++;
					num3 += lightValue[map.GetBlockLightValue(num4, num5, num6)];
				}
			}
			// Average over the open cells. For every vertex of every row, the meshed cell itself
			// is one of the four, so the count includes it whenever that cell is open. Example:
			// two open cells with brightness 1 and 0.5 give 0.75.
			blockPointLightList[j] = num3 / num2;
		}
	}

	/// <summary>
	/// Single-cell form of the chunk loop, using world lookups only. It skips solid cubes, lets the
	/// block draw its own shape, then emits each solid neighbour's facing side using
	/// CalculateAOList and the float AddBlockFace at its default step of 0.15. Unlike the chunk
	/// loop, it still draws the face below Snow, and it takes the tint from the map instead of a
	/// biome.
	/// </summary>
	private void CreateDataMeshForBlock(int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z)
	{
		BlockType blockType = chunk.GetBlockType(x, y, z);
		Block block = Block.blocks[(byte)blockType];
		// Solid cubes are drawn from their open neighbours, not from their own cell.
		if (block.RenderAsNormalBlock())
		{
			return;
		}
		blockColorMultiplier = Color.white;
		byte blockLightValue = chunk.GetLightValue(x, y, z);
		if (blockType != BlockType.Air)
		{
			// The block adds its own shape through this generator's public Add methods.
			block.GenBlockMesh(this, map, blockX, blockY, blockZ, chunk, x, y, z, blockLightValue);
		}
		blockColorMultiplier = Color.white;
		BlockType blockType2 = BlockType.Air;
		Block block2 = null;
		BlockFace adjacentBlockFace = BlockFace.Side;
		for (int i = 0; i < 6; i++)
		{
			int num = blockX + Vector3i.Directions[i].x;
			int num2 = blockY + Vector3i.Directions[i].y;
			int num3 = blockZ + Vector3i.Directions[i].z;
			// Only existing neighbours that render as solid cubes get a face.
			if (!map.IsBlockExist(num, num2, num3) || !(block2 = map.GetBlock(num, num2, num3)).RenderAsNormalBlock())
			{
				continue;
			}
			blockType2 = block2.type;
			// Direction 5 always takes the neighbour's tint; other directions only when the block
			// is flagged hasColor.
			if (block2.blockProperty.hasColor || i == 5)
			{
				blockColorMultiplier = Block.blocks[(byte)blockType2].ColorMultiplier(map, num, num2, num3);
			}
			// AO flags and corner light for this direction are filled just before the face that
			// reads them.
			CalculateAOList((AdjacentFaceDirection)i, blockX, blockY, blockZ);
			adjacentBlockFace = GetAdjacentBlockFace((AdjacentFaceDirection)i, blockType2, blockX, blockY, blockZ);
			// Vertices use chunk-local (x, y, z) even though all lookups above used world
			// coordinates.
			AddBlockFace(x + pointOffset[i][0].x, y + pointOffset[i][0].y, z + pointOffset[i][0].z, x + pointOffset[i][1].x, y + pointOffset[i][1].y, z + pointOffset[i][1].z, x + pointOffset[i][2].x, y + pointOffset[i][2].y, z + pointOffset[i][2].z, x + pointOffset[i][3].x, y + pointOffset[i][3].y, z + pointOffset[i][3].z, faceColorRatio[i], chunk, blockType2, adjacentBlockFace, blockLightValue);
			blockColorMultiplier = Color.white;
		}
	}

	/// <summary>
	/// Sets the y of top vertices 4..7 from the highest lava metadata around each corner. For
	/// example, a corner whose highest neighbouring level equals MAX_LEVEL gets waterHeigthList[0],
	/// 0.8, and a corner with no lava around it gets waterHeigthList[MAX_LEVEL].
	/// </summary>
	private void FixLavaFlowVertexY(int blockX, int blockY, int blockZ)
	{
		for (int i = 0; i < 4; i++)
		{
			Vector3i vertexPos = new Vector3i(blockX, blockY, blockZ) + cornerOffsets[i];
			// Top vertex 4+i belongs to corner i, because cornerOffsets and vertices 4..7 run in
			// the same order.
			waterFlowPosList[4 + i].y = waterHeigthList[BlockFluid.MAX_LEVEL - GetAroundMaxLavaHeight(vertexPos)];
		}
	}

	/// <summary>
	/// Water counterpart of the lava version, counting only WaterFlow and WaterStill neighbours.
	/// </summary>
	private void FixWaterFlowVertexY(int blockX, int blockY, int blockZ)
	{
		for (int i = 0; i < 4; i++)
		{
			Vector3i vertexPos = new Vector3i(blockX, blockY, blockZ) + cornerOffsets[i];
			waterFlowPosList[4 + i].y = waterHeigthList[BlockFluid.MAX_LEVEL - GetAroundMaxWaterHeight(vertexPos)];
		}
	}

	/// <summary>
	/// Rebuilds a chunk's mesh buffers when needGenMesh is set. It scans every non-cube cell in the
	/// chunk's columns and lets each block draw its own shape. For each of the six directions, it
	/// emits the face of a solid cube neighbour looking into the cell, reading blocks and light
	/// directly from this chunk or its neighbours. Neighbours in chunks that are not present
	/// produce no face.
	/// </summary>
	private void GenerateChunkMeshData(Chunk chunk)
	{
		// Nothing to do unless a rebuild was requested.
		if (!chunk.needGenMesh)
		{
			return;
		}
		// Clear the buffers before refilling them.
		chunk.ResetGenMeshData();
		// The edge neighbours supply blocks and biomes across borders. The diagonal ones are
		// needed only for corner light, where a cell can lie off the chunk in both x and z.
		Chunk leftChunk = null;
		Chunk rightChunk = null;
		Chunk forwardChunk = null;
		Chunk backChunk = null;
		Chunk leftBackChunk = null;
		Chunk leftForwardChunk = null;
		Chunk rightForwardChunk = null;
		Chunk rightBackChunk = null;
		if (map.IsChunkExist(chunk.chunkX - 1, chunk.chunkZ))
		{
			leftChunk = map.GetChunk(chunk.chunkX - 1, chunk.chunkZ);
		}
		if (map.IsChunkExist(chunk.chunkX + 1, chunk.chunkZ))
		{
			rightChunk = map.GetChunk(chunk.chunkX + 1, chunk.chunkZ);
		}
		if (map.IsChunkExist(chunk.chunkX, chunk.chunkZ - 1))
		{
			backChunk = map.GetChunk(chunk.chunkX, chunk.chunkZ - 1);
		}
		if (map.IsChunkExist(chunk.chunkX, chunk.chunkZ + 1))
		{
			forwardChunk = map.GetChunk(chunk.chunkX, chunk.chunkZ + 1);
		}
		if (map.IsChunkExist(chunk.chunkX - 1, chunk.chunkZ - 1))
		{
			leftBackChunk = map.GetChunk(chunk.chunkX - 1, chunk.chunkZ - 1);
		}
		if (map.IsChunkExist(chunk.chunkX - 1, chunk.chunkZ + 1))
		{
			leftForwardChunk = map.GetChunk(chunk.chunkX - 1, chunk.chunkZ + 1);
		}
		if (map.IsChunkExist(chunk.chunkX + 1, chunk.chunkZ - 1))
		{
			rightBackChunk = map.GetChunk(chunk.chunkX + 1, chunk.chunkZ - 1);
		}
		if (map.IsChunkExist(chunk.chunkX + 1, chunk.chunkZ + 1))
		{
			rightForwardChunk = map.GetChunk(chunk.chunkX + 1, chunk.chunkZ + 1);
		}
		// Scan height: the highest maxPrecipitationHeight among this chunk and its four edge
		// neighbours, so open cells beside a taller neighbouring column still get that column's
		// faces. Example: own height 60 and left 70 scan k from 1 to 71.
		int num = chunk.maxPrecipitationHeight;
		if (leftChunk != null && leftChunk.maxPrecipitationHeight > num)
		{
			num = leftChunk.maxPrecipitationHeight;
		}
		if (rightChunk != null && rightChunk.maxPrecipitationHeight > num)
		{
			num = rightChunk.maxPrecipitationHeight;
		}
		if (forwardChunk != null && forwardChunk.maxPrecipitationHeight > num)
		{
			num = forwardChunk.maxPrecipitationHeight;
		}
		if (backChunk != null && backChunk.maxPrecipitationHeight > num)
		{
			num = backChunk.maxPrecipitationHeight;
		}
		// i and j are chunk-local x and z; blockX and blockZ are their world coordinates.
		for (int i = 0; i < map.chunkBlockCountX; i++)
		{
			int blockX = chunk.chunkX * map.chunkBlockCountX + i;
			for (int j = 0; j < map.chunkBlockCountZ; j++)
			{
				int blockZ = j + chunk.chunkZ * map.chunkBlockCountZ;
				// Layer 0 is never scanned.
				for (int k = 1; k < num + 2; k++)
				{
					// Flat index for x-major storage with 128 layers of 16 z values. For example,
					// i=2, k=5, j=3 gives 4096 + 80 + 3 = 4179. These shifts, like the literals 16
					// and 127 below, require chunks 16 wide and 128 high.
					int index = (i << 11) | (k << 4) | j;
					byte b = chunk.blockIds[index];
					BlockType blockType = (BlockType)b;
					Block block = Block.blocks[b];
					// Solid cubes emit nothing from their own cell; their faces come from the open
					// cells beside them.
					if (block.blockProperty.renderAsNormalBlock)
					{
						continue;
					}
					blockColorMultiplier = Color.white;
					// The open cell's light level serves as the flat light for every face drawn
					// from it.
					byte blockLightValue = chunk.GetLightValue(i, k, j);
					if (blockType != BlockType.Air)
					{
						// Air draws no shape of its own but still collects its neighbours' faces
						// below.
						block.GenBlockMesh(this, map, blockX, k, blockZ, chunk, i, k, j, blockLightValue);
					}
					blockColorMultiplier = Color.white;
					BlockType blockType2 = BlockType.Air;
					Block block2 = null;
					BlockFace adjacentBlockFace = BlockFace.Side;
					for (int l = 0; l < 6; l++)
					{
						// Snow draws no face for the block under it.
						if (blockType == BlockType.Snow && l == 5)
						{
							continue;
						}
						// Neighbour in chunk-local coordinates. Only one axis changes per
						// direction, so at most one edge chunk is involved.
						int num5 = i + Vector3i.Directions[l].x;
						int num6 = k + Vector3i.Directions[l].y;
						int num7 = j + Vector3i.Directions[l].z;
						block2 = null;
						int num8 = 0;
						// A neighbour outside the world's height range produces nothing.
						if (num6 >= 0 && num6 < map.maxHeight)
						{
							// Inside this chunk: read it directly.
							if (num5 >= 0 && num5 < 16 && num7 >= 0 && num7 < 16)
							{
								block2 = chunk.GetBlock(num5, num6, num7);
								num8 = chunk.GetBiomeAt(num5, num7);
							}
							else if (num5 < 0 && leftChunk != null)
							{
								// Stepping past x=0 reads column 15 of the left chunk. The other
								// three branches do the same for their edges.
								block2 = leftChunk.GetBlock(15, num6, num7);
								num8 = leftChunk.GetBiomeAt(15, num7);
							}
							else if (num5 >= 16 && rightChunk != null)
							{
								block2 = rightChunk.GetBlock(0, num6, num7);
								num8 = rightChunk.GetBiomeAt(0, num7);
							}
							else if (num7 < 0 && backChunk != null)
							{
								block2 = backChunk.GetBlock(num5, num6, 15);
								num8 = backChunk.GetBiomeAt(num5, 15);
							}
							else if (num7 >= 16 && forwardChunk != null)
							{
								block2 = forwardChunk.GetBlock(num5, num6, 0);
								num8 = forwardChunk.GetBiomeAt(num5, 0);
							}
							// Only solid cube neighbours get a face. A missing neighbour chunk
							// leaves block2 null, so that face is skipped.
							if (block2 == null || !block2.blockProperty.renderAsNormalBlock)
							{
								continue;
							}
							blockType2 = block2.type;
							// Direction 5 (the block below) is always tinted, the others only when
							// flagged hasColor, using the biome of the neighbour's column.
							if (block2.blockProperty.hasColor || l == 5)
							{
								blockColorMultiplier = block2.ColorMultiplier(Biome.biomeList[num8], blockType2);
							}
							// Same work as CalculateAOList: AO flags through world lookups, and
							// corner light read directly from the chunks.
							for (int m = 0; m < 4; m++)
							{
								isBlockFaceSideAOList[m] = IsBlockAO(blockX + sideAOOffset[l][m].x, k + sideAOOffset[l][m].y, blockZ + sideAOOffset[l][m].z);
								isBlockPointCornerAOList[m] = IsBlockAO(blockX + cornerAOOffset[l][m].x, k + cornerAOOffset[l][m].y, blockZ + cornerAOOffset[l][m].z);
								// Without smooth light, only the flags are filled.
								if (!isSmoothLight)
								{
									continue;
								}
								int num9 = 0;
								float num10 = 0f;
								for (int n = 0; n < 4; n++)
								{
									// x and z run from -1 to 16, so the cell can lie in any of
									// nine chunks. Adding or subtracting 16 maps it into that
									// chunk's range; for example x=-1, z=16 reads leftForwardChunk
									// at (15, y, 0).
									int x = i + blockOffset[l][m].x + blockOffsetAroundPoint[l][n].x;
									int num11 = k + blockOffset[l][m].y + blockOffsetAroundPoint[l][n].y;
									int z = j + blockOffset[l][m].z + blockOffsetAroundPoint[l][n].z;
									// Cells below 0 or above 127 are skipped and count neither
									// way.
									if (num11 < 0 || num11 > 127)
									{
										continue;
									}
									// Three columns by three rows of chunks, chosen first by x and
									// then by z; a missing chunk contributes nothing.
									if (x < 0)
									{
										if (z < 0)
										{
											if (leftBackChunk != null && !leftBackChunk.GetBlock(16 + x, num11, 16 + z).blockProperty.renderAsNormalBlock)
											{
												num9++;
												num10 += lightValue[leftBackChunk.GetLightValue(16 + x, num11, 16 + z)];
											}
										}
										else if (z < 16)
										{
											if (leftChunk != null && !leftChunk.GetBlock(16 + x, num11, z).blockProperty.renderAsNormalBlock)
											{
												num9++;
												num10 += lightValue[leftChunk.GetLightValue(16 + x, num11, z)];
											}
										}
										else if (leftForwardChunk != null && !leftForwardChunk.GetBlock(16 + x, num11, z - 16).blockProperty.renderAsNormalBlock)
										{
											num9++;
											num10 += lightValue[leftForwardChunk.GetLightValue(16 + x, num11, z - 16)];
										}
									}
									else if (x < 16)
									{
										if (z < 0)
										{
											if (backChunk != null && !backChunk.GetBlock(x, num11, 16 + z).blockProperty.renderAsNormalBlock)
											{
												num9++;
												num10 += lightValue[backChunk.GetLightValue(x, num11, 16 + z)];
											}
										}
										else if (z < 16)
										{
											if (!chunk.GetBlock(x, num11, z).blockProperty.renderAsNormalBlock)
											{
												num9++;
												num10 += lightValue[chunk.GetLightValue(x, num11, z)];
											}
										}
										else if (forwardChunk != null && !forwardChunk.GetBlock(x, num11, z - 16).blockProperty.renderAsNormalBlock)
										{
											num9++;
											num10 += lightValue[forwardChunk.GetLightValue(x, num11, z - 16)];
										}
									}
									else if (z < 0)
									{
										if (rightBackChunk != null && !rightBackChunk.GetBlock(x - 16, num11, 16 + z).blockProperty.renderAsNormalBlock)
										{
											num9++;
											num10 += lightValue[rightBackChunk.GetLightValue(x - 16, num11, 16 + z)];
										}
									}
									else if (z < 16)
									{
										if (rightChunk != null && !rightChunk.GetBlock(x - 16, num11, z).blockProperty.renderAsNormalBlock)
										{
											num9++;
											num10 += lightValue[rightChunk.GetLightValue(x - 16, num11, z)];
										}
									}
									else if (rightForwardChunk != null && !rightForwardChunk.GetBlock(x - 16, num11, z - 16).blockProperty.renderAsNormalBlock)
									{
										num9++;
										num10 += lightValue[rightForwardChunk.GetLightValue(x - 16, num11, z - 16)];
									}
								}
								// The open cell itself is one of the four and passes the test, so
								// for k within 0..127 the divisor is at least one.
								blockPointLightList[m] = num10 / num9;
							}
							// Texture face of the neighbour that shows toward this cell.
							adjacentBlockFace = GetAdjacentBlockFace((AdjacentFaceDirection)l, blockType2, blockX, k, blockZ);
							// Emit the neighbour's face with its direction's brightness ratio, the
							// open cell's light and an AO step of 0.12.
							AddBlockFace(i + pointOffset[l][0].x, k + pointOffset[l][0].y, j + pointOffset[l][0].z, i + pointOffset[l][1].x, k + pointOffset[l][1].y, j + pointOffset[l][1].z, i + pointOffset[l][2].x, k + pointOffset[l][2].y, j + pointOffset[l][2].z, i + pointOffset[l][3].x, k + pointOffset[l][3].y, j + pointOffset[l][3].z, faceColorRatio[l], chunk, blockType2, adjacentBlockFace, blockLightValue, 0.12f);
							// Drop the tint so the next direction starts untinted.
							blockColorMultiplier = Color.white;
						}
					}
				}
			}
		}
		// Mark the chunk as built and queue it on map.chunksNeedToMesh. A later change must set
		// needGenMesh again to get another rebuild.
		chunk.needGenMesh = false;
		map.chunksNeedToMesh.Enqueue(chunk);
	}

	/// <summary>
	/// Per-chunk entry point; GenMesh and GenerateMeshes both go through it.
	/// </summary>
	public void GenerateMesh(Chunk chunk)
	{
		GenerateChunkMeshData(chunk);
	}

	/// <summary>
	/// When World.isUseMultiThread is set, hands the whole list to m_BatchProcessor with
	/// GenerateMesh as the work item; otherwise builds the chunks in order on the calling thread.
	/// Every call uses this instance's scratch fields, such as waterFlowPosList, the AO lists and
	/// blockColorMultiplier.
	/// </summary>
	public void GenerateMeshes(List<Chunk> chunks)
	{
		if (World.isUseMultiThread)
		{
			m_BatchProcessor.Process(1, chunks, GenerateMesh, false);
			return;
		}
		for (int i = 0; i < chunks.Count; i++)
		{
			GenerateMesh(chunks[i]);
		}
	}

	/// <summary>
	/// Same as GenerateMesh.
	/// </summary>
	public void GenMesh(Chunk chunk)
	{
		GenerateMesh(chunk);
	}

	/// <summary>
	/// Chooses which texture face of a neighbour shows toward the meshed cell. PortalBase shows
	/// Front when its metadata is above 0 and Side otherwise. The block above shows Bottom, and the
	/// block below shows Top, except FarmLand with metadata 1, which shows Front. On the four
	/// sides, a block with a front face shows Front or Back when its metadata matches that
	/// direction's table entry, and Extra when a Furnance or Oven there is processing. Everything
	/// else shows Side.
	/// </summary>
	private BlockFace GetAdjacentBlockFace(AdjacentFaceDirection direction, BlockType blockType, int blockX, int blockY, int blockZ)
	{
		BlockFace blockFace = BlockFace.Side;
		// PortalBase is decided before direction, so even its top and bottom can show Front.
		if (blockType == BlockType.PortalBase)
		{
			int num = (int)direction;
			if (map.GetBlockMetaData(blockX + Vector3i.Directions[num].x, blockY + Vector3i.Directions[num].y, blockZ + Vector3i.Directions[num].z) > 0)
			{
				blockFace = BlockFace.Front;
			}
			return blockFace;
		}
		// Looking up: the neighbour's underside faces this cell.
		if (direction == AdjacentFaceDirection.Top)
		{
			return BlockFace.Bottom;
		}
		// Looking down: the neighbour's top faces this cell.
		if (direction == AdjacentFaceDirection.Bottom)
		{
			if (blockType == BlockType.FarmLand && map.GetBlockMetaData(blockX, blockY - 1, blockZ) == 1)
			{
				return BlockFace.Front;
			}
			return BlockFace.Top;
		}
		// The neighbour's position is the meshed cell plus Directions[direction].
		int num2 = (int)direction;
		if (Block.HasFrontFace(blockType) && map.GetBlockMetaData(blockX + Vector3i.Directions[num2].x, blockY + Vector3i.Directions[num2].y, blockZ + Vector3i.Directions[num2].z) == frontFaceMetaData[num2])
		{
			// A Furnance or Oven whose converter at the neighbour's world position is processing
			// shows Extra in place of Front.
			if (blockType == BlockType.Furnance || blockType == BlockType.Oven)
			{
				Vector3i key = new Vector3i(blockX, blockY, blockZ) + Vector3i.Directions[num2];
				if (MonoInstance<World>.instance.itemConverterCtrl.IsConverterProcessing(key))
				{
					return BlockFace.Extra;
				}
			}
			return BlockFace.Front;
		}
		// Otherwise the face pointing away from the block's front shows Back.
		if (Block.HasFrontFace(blockType) && map.GetBlockMetaData(blockX + Vector3i.Directions[num2].x, blockY + Vector3i.Directions[num2].y, blockZ + Vector3i.Directions[num2].z) == backFaceMetaData[num2])
		{
			return BlockFace.Back;
		}
		return BlockFace.Side;
	}

	/// <summary>
	/// Highest metadata among LavaFlow or LavaStill cells in the four cells around a corner. Other
	/// or missing cells are ignored, and 0 is returned when none match.
	/// </summary>
	private int GetAroundMaxLavaHeight(Vector3i vertexPos)
	{
		int result = 0;
		for (int i = 0; i < 4; i++)
		{
			Vector3i key = vertexPos + aroundDirections[i];
			if (!map.IsBlockExist(key.x, key.y, key.z))
			{
				continue;
			}
			switch (map.GetBlockType(key.x, key.y, key.z))
			{
			case BlockType.LavaFlow:
			case BlockType.LavaStill:
			{
				int blockMetaData = map.GetBlockMetaData(key.x, key.y, key.z);
				if (blockMetaData > result)
				{
					result = blockMetaData;
				}
				break;
			}
			}
		}
		return result;
	}

	/// <summary>
	/// Water version: highest metadata among WaterFlow or WaterStill cells around a corner, or 0
	/// when there are none.
	/// </summary>
	private int GetAroundMaxWaterHeight(Vector3i vertexPos)
	{
		int result = 0;
		for (int i = 0; i < 4; i++)
		{
			Vector3i key = vertexPos + aroundDirections[i];
			if (!map.IsBlockExist(key.x, key.y, key.z))
			{
				continue;
			}
			switch (map.GetBlockType(key.x, key.y, key.z))
			{
			case BlockType.WaterFlow:
			case BlockType.WaterStill:
			{
				int blockMetaData = map.GetBlockMetaData(key.x, key.y, key.z);
				if (blockMetaData > result)
				{
					result = blockMetaData;
				}
				break;
			}
			}
		}
		return result;
	}

	/// <summary>
	/// The buffer accessors below all read chunk.genTextureIndex, so they return the lists of the
	/// texture selected by the current face.
	/// </summary>
	private BetterList<Color32> GetColors(Chunk chunk)
	{
		return chunk.colorMap[chunk.genTextureIndex];
	}

	/// <summary>
	/// Next free vertex index in the current bucket, kept in step by AddVerticeIndex.
	/// </summary>
	private int GetCurrentVerticeIndex(Chunk chunk)
	{
		return chunk.genMeshVerticeIndexList[chunk.genTextureIndex];
	}

	private BetterList<int> GetIndices(Chunk chunk)
	{
		return chunk.indeiceMap[chunk.genTextureIndex];
	}

	private BetterList<Vector2> GetUvs(Chunk chunk)
	{
		return chunk.uvMap[chunk.genTextureIndex];
	}

	private BetterList<Vector3> GetVertices(Chunk chunk)
	{
		return chunk.verticeMap[chunk.genTextureIndex];
	}

	/// <summary>
	/// A cell occludes when it holds a block that renders as a solid cube. A null block does not
	/// occlude.
	/// </summary>
	private bool IsBlockAO(int x, int y, int z)
	{
		Block block = map.GetBlock(x, y, z);
		return block != null && block.RenderAsNormalBlock();
	}

	/// <summary>
	/// Scales x and y and keeps z. Applied to blockPosList, it gives a box scale wide and high and
	/// one unit deep.
	/// </summary>
	private Vector3 ScaleVectorXY(Vector3 v, float scale)
	{
		return new Vector3(v.x * scale, v.y * scale, v.z);
	}

	/// <summary>
	/// Scales x and y and halves z. With scale 0.1 this is a 0.1 × 0.1 rail, 0.5 long in z.
	/// </summary>
	private Vector3 ScaleVectorXYHalfZ(Vector3 v, float scale)
	{
		return new Vector3(v.x * scale, v.y * scale, v.z * 0.5f);
	}

	/// <summary>
	/// Scales x and z and keeps y. With scale 0.2 this is the 0.2 × 1 × 0.2 fence post.
	/// </summary>
	private Vector3 ScaleVectorXZ(Vector3 v, float scale)
	{
		return new Vector3(v.x * scale, v.y, v.z * scale);
	}

	/// <summary>
	/// Scales x and z and halves y, giving a box half a unit tall.
	/// </summary>
	private Vector3 ScaleVectorXZHalfY(Vector3 v, float scale)
	{
		return new Vector3(v.x * scale, v.y * 0.5f, v.z * scale);
	}

	/// <summary>
	/// Scales y and z and keeps x, giving a box one unit long in x.
	/// </summary>
	private Vector3 ScaleVectorYZ(Vector3 v, float scale)
	{
		return new Vector3(v.x, v.y * scale, v.z * scale);
	}

	/// <summary>
	/// Halves x and scales y and z. With scale 0.1 this is a rail 0.5 long in x.
	/// </summary>
	private Vector3 ScaleVectorYZHalfX(Vector3 v, float scale)
	{
		return new Vector3(v.x * 0.5f, v.y * scale, v.z * scale);
	}
}
