using System;
using System.Collections.Generic;
using UnityEngine;
using EasyExcel;

namespace EasyExcelGenerated
{
	/// <summary>
	/// DampingConfig
	/// </summary>
	[Serializable]
	public class DampingConfig : EERowData
	{
		/// <summary>
		/// One spreadsheet row; id is the field tagged EEKeyField, and every field is read-only
		/// once loaded.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _id;
		[SerializeField] private int _min;
		[SerializeField] private int _max;
		[SerializeField] private int _scale;
		public int id { get { return _id; } }
		public int min { get { return _min; } }
		public int max { get { return _max; } }
		public int scale { get { return _scale; } }

		/// <summary>
		/// Empty hook; the sheet's OnAfterSerialized calls it on every row, so per-row fix-ups
		/// after loading belong here.
		/// </summary>
		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Holds DampingConfig rows in the order AddData received them; GetData indexes that list
	/// directly.
	/// </summary>
	public class GameConfig_DampingConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<DampingConfig> elements = new List<DampingConfig>();
		public override void AddData(EERowData data)
		{
			// The as cast adds null for a row of another type instead of throwing, and that null
			// then fails in OnAfterSerialized.
			this.elements.Add(data as DampingConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			// The index must be 0 to GetDataCount() - 1; anything else throws
			// ArgumentOutOfRangeException.
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			// Forwards the hook to each row in list order.
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// DayTaskConfig
	/// </summary>
	[Serializable]
	public class DayTaskConfig : EERowData
	{
		/// <summary>
		/// describe is an array, so one task row carries several strings.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _ID;
		[SerializeField] private string[] _describe;
		[SerializeField] private int _num;
		[SerializeField] private int _prob;
		public int ID { get { return _ID; } }
		public string[] describe { get { return _describe; } }
		public int num { get { return _num; } }
		public int prob { get { return _prob; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for DayTaskConfig rows.
	/// </summary>
	public class GameConfig_DayTaskConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<DayTaskConfig> elements = new List<DayTaskConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as DayTaskConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// LevelConfig
	/// </summary>
	[Serializable]
	public class LevelConfig : EERowData
	{
		/// <summary>
		/// Rows are keyed by level; block1 to block8 are eight separate columns, not an array, so
		/// adding a ninth needs a new field.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _level; // 关卡
		[SerializeField] private int _value; // 饲料
		[SerializeField] private int _block1; // 铺垫块1
		[SerializeField] private int _block2; // 铺垫块2
		[SerializeField] private int _block3; // 铺垫块3
		[SerializeField] private int _block4; // 铺垫块4
		[SerializeField] private int _block5; // 铺垫块5
		[SerializeField] private int _block6; // 铺垫块6
		[SerializeField] private int _block7; // 铺垫块7
		[SerializeField] private int _block8; // 铺垫块8
		/// <summary>
		/// 关卡
		/// </summary>
		public int level { get { return _level; } }
		/// <summary>
		/// 饲料
		/// </summary>
		public int value { get { return _value; } }
		/// <summary>
		/// 铺垫块1
		/// </summary>
		public int block1 { get { return _block1; } }
		/// <summary>
		/// 铺垫块2
		/// </summary>
		public int block2 { get { return _block2; } }
		/// <summary>
		/// 铺垫块3
		/// </summary>
		public int block3 { get { return _block3; } }
		/// <summary>
		/// 铺垫块4
		/// </summary>
		public int block4 { get { return _block4; } }
		/// <summary>
		/// 铺垫块5
		/// </summary>
		public int block5 { get { return _block5; } }
		/// <summary>
		/// 铺垫块6
		/// </summary>
		public int block6 { get { return _block6; } }
		/// <summary>
		/// 铺垫块7
		/// </summary>
		public int block7 { get { return _block7; } }
		/// <summary>
		/// 铺垫块8
		/// </summary>
		public int block8 { get { return _block8; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for LevelConfig rows.
	/// </summary>
	public class GameConfig_LevelConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<LevelConfig> elements = new List<LevelConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as LevelConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// LotteryConfig
	/// </summary>
	[Serializable]
	public class LotteryConfig : EERowData
	{
		/// <summary>
		/// Keyed by ID; type, reward and prob are plain ints taken as-is from the sheet.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _ID;
		[SerializeField] private int _type;
		[SerializeField] private int _reward;
		[SerializeField] private int _prob;
		public int ID { get { return _ID; } }
		public int type { get { return _type; } }
		public int reward { get { return _reward; } }
		public int prob { get { return _prob; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for LotteryConfig rows.
	/// </summary>
	public class GameConfig_LotteryConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<LotteryConfig> elements = new List<LotteryConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as LotteryConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// NewMenConfig
	/// </summary>
	[Serializable]
	public class NewMenConfig : EERowData
	{
		/// <summary>
		/// Each task column is an int array, so one row lists several values per task kind.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _Id;
		[SerializeField] private int[] _levelTask;
		[SerializeField] private int[] _videoTask;
		[SerializeField] private int[] _propTask;
		[SerializeField] private int[] _cashTask;
		public int Id { get { return _Id; } }
		public int[] levelTask { get { return _levelTask; } }
		public int[] videoTask { get { return _videoTask; } }
		public int[] propTask { get { return _propTask; } }
		public int[] cashTask { get { return _cashTask; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for NewMenConfig rows.
	/// </summary>
	public class GameConfig_NewMenConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<NewMenConfig> elements = new List<NewMenConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as NewMenConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// OverLevelConfig
	/// </summary>
	[Serializable]
	public class OverLevelConfig : EERowData
	{
		[EEKeyField]	[SerializeField] private int _id;
		/// <summary>
		/// value, min and max are floats, while id and unlock stay ints.
		/// </summary>
		[SerializeField] private float _value;
		[SerializeField] private int _unlock;
		[SerializeField] private float _min;
		[SerializeField] private float _max;
		public int id { get { return _id; } }
		public float value { get { return _value; } }
		public int unlock { get { return _unlock; } }
		public float min { get { return _min; } }
		public float max { get { return _max; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for OverLevelConfig rows.
	/// </summary>
	public class GameConfig_OverLevelConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<OverLevelConfig> elements = new List<OverLevelConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as OverLevelConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// PiggyBankConfig
	/// </summary>
	[Serializable]
	public class PiggyBankConfig : EERowData
	{
		/// <summary>
		/// Keyed by type rather than an id, so each type appears once per sheet.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _type;
		[SerializeField] private float _max;
		[SerializeField] private float _min;
		public int type { get { return _type; } }
		public float max { get { return _max; } }
		public float min { get { return _min; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for PiggyBankConfig rows.
	/// </summary>
	public class GameConfig_PiggyBankConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<PiggyBankConfig> elements = new List<PiggyBankConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as PiggyBankConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// RedIconConfig
	/// </summary>
	[Serializable]
	public class RedIconConfig : EERowData
	{
		/// <summary>
		/// Keyed by type; isGet is stored as an int, not a bool.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _type;
		[SerializeField] private int _reward;
		[SerializeField] private int _video_reward;
		[SerializeField] private int _isGet;
		public int type { get { return _type; } }
		public int reward { get { return _reward; } }
		public int video_reward { get { return _video_reward; } }
		public int isGet { get { return _isGet; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for RedIconConfig rows.
	/// </summary>
	public class GameConfig_RedIconConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<RedIconConfig> elements = new List<RedIconConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as RedIconConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// ScoreConfig
	/// </summary>
	[Serializable]
	public class ScoreConfig : EERowData
	{
		/// <summary>
		/// Keyed by id; row n (id n) is the n-th tile of a cleared group (addScore) or the n-th leftover
		/// tile at the end of a level (deductScore).
		/// </summary>
		[EEKeyField]	[SerializeField] private int _id;
		[SerializeField] private int _addScore; // 消除加分
		[SerializeField] private int _deductScore; // 剩余扣分
		public int id { get { return _id; } }
		/// <summary>
		/// 消除加分
		/// </summary>
		public int addScore { get { return _addScore; } }
		/// <summary>
		/// 剩余扣分
		/// </summary>
		public int deductScore { get { return _deductScore; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for ScoreConfig rows.
	/// </summary>
	public class GameConfig_ScoreConfig_Sheet : EERowDataCollection
	{
		[SerializeField] List<ScoreConfig> elements = new List<ScoreConfig>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as ScoreConfig);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// RedSection
	/// </summary>
	[Serializable]
	public class RedSection : EERowData
	{
		/// <summary>
		/// Keyed by id; Section is the half-open balance range [Section[0], Section[1]) in yuan, Min and
		/// Max the red amount rolled for a balance in it.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _id;
		[SerializeField] private float[] _Section; // 余额区间
		[SerializeField] private float _Min; // 最小金额
		[SerializeField] private float _Max; // 最大金额
		public int id { get { return _id; } }
		/// <summary>
		/// 余额区间
		/// </summary>
		public float[] Section { get { return _Section; } }
		/// <summary>
		/// 最小金额
		/// </summary>
		public float Min { get { return _Min; } }
		/// <summary>
		/// 最大金额
		/// </summary>
		public float Max { get { return _Max; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for RedSection rows.
	/// </summary>
	public class GameConfig_RedSection_Sheet : EERowDataCollection
	{
		[SerializeField] List<RedSection> elements = new List<RedSection>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as RedSection);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// RedSchduleSection
	/// </summary>
	[Serializable]
	public class RedSchduleSection : EERowData
	{
		/// <summary>
		/// Keyed by id; rows of one line (linesId) are thresholds of that line's progress (progressAlue,
		/// percent). min_a/max_a is the progress of a level red, min_b/max_b of an elimination red.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _id;
		[SerializeField] private int _linesId; // 红包档位
		[SerializeField] private float _progressAlue; // 进度阈值
		[SerializeField] private float _min_a; // 关卡红包最小进度
		[SerializeField] private float _max_a; // 关卡红包最大进度
		[SerializeField] private float _min_b; // 消除红包最小进度
		[SerializeField] private float _max_b; // 消除红包最大进度
		public int id { get { return _id; } }
		/// <summary>
		/// 红包档位
		/// </summary>
		public int linesId { get { return _linesId; } }
		/// <summary>
		/// 进度阈值
		/// </summary>
		public float progressAlue { get { return _progressAlue; } }
		/// <summary>
		/// 关卡红包最小进度
		/// </summary>
		public float min_a { get { return _min_a; } }
		/// <summary>
		/// 关卡红包最大进度
		/// </summary>
		public float max_a { get { return _max_a; } }
		/// <summary>
		/// 消除红包最小进度
		/// </summary>
		public float min_b { get { return _min_b; } }
		/// <summary>
		/// 消除红包最大进度
		/// </summary>
		public float max_b { get { return _max_b; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for RedSchduleSection rows.
	/// </summary>
	public class GameConfig_RedSchduleSection_Sheet : EERowDataCollection
	{
		[SerializeField] List<RedSchduleSection> elements = new List<RedSchduleSection>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as RedSchduleSection);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// RedSchduleTabel
	/// </summary>
	[Serializable]
	public class RedSchduleTabel : EERowData
	{
		/// <summary>
		/// Keyed by linesId; line n holds progress n*100-100 to n*100, lines is its amount in yuan and
		/// withDrawKey the cash-out key.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _linesId; // 红包档位
		[SerializeField] private float _lines; // 提现金额
		[SerializeField] private string _withDrawKey; // 提现key
		/// <summary>
		/// 红包档位
		/// </summary>
		public int linesId { get { return _linesId; } }
		/// <summary>
		/// 提现金额
		/// </summary>
		public float lines { get { return _lines; } }
		/// <summary>
		/// 提现key
		/// </summary>
		public string withDrawKey { get { return _withDrawKey; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for RedSchduleTabel rows.
	/// </summary>
	public class GameConfig_RedSchduleTabel_Sheet : EERowDataCollection
	{
		[SerializeField] List<RedSchduleTabel> elements = new List<RedSchduleTabel>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as RedSchduleTabel);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}

	/// <summary>
	/// ShareRedSchdule
	/// </summary>
	[Serializable]
	public class ShareRedSchdule : EERowData
	{
		/// <summary>
		/// Keyed by QuotaId; a tier of Value yuan that can be withdrawn once per GetMoneyKey entry. Each
		/// video adds 1/VideoNum of a bar.
		/// </summary>
		[EEKeyField]	[SerializeField] private int _QuotaId; // 档位
		[SerializeField] private float _Value; // 金额
		[SerializeField] private string[] _GetMoneyKey; // 提现key
		[SerializeField] private int _VideoNum; // 满一档的视频次数
		/// <summary>
		/// 档位
		/// </summary>
		public int QuotaId { get { return _QuotaId; } }
		/// <summary>
		/// 金额
		/// </summary>
		public float Value { get { return _Value; } }
		/// <summary>
		/// 提现key
		/// </summary>
		public string[] GetMoneyKey { get { return _GetMoneyKey; } }
		/// <summary>
		/// 满一档的视频次数
		/// </summary>
		public int VideoNum { get { return _VideoNum; } }

		public override void OnAfterSerialized()
		{
		}
	}

	/// <summary>
	/// Same pattern as GameConfig_DampingConfig_Sheet, for ShareRedSchdule rows.
	/// </summary>
	public class GameConfig_ShareRedSchdule_Sheet : EERowDataCollection
	{
		[SerializeField] List<ShareRedSchdule> elements = new List<ShareRedSchdule>();
		public override void AddData(EERowData data)
		{
			this.elements.Add(data as ShareRedSchdule);
		}

		public override int GetDataCount()
		{
			return this.elements.Count;
		}

		public override EERowData GetData(int index)
		{
			return this.elements[index];
		}

		public override void OnAfterSerialized()
		{
			foreach(var row in this.elements)
				row.OnAfterSerialized();
		}
	}
}
