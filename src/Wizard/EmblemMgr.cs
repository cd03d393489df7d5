/*
 * Keeps Emblem records in a list. Resource path lookups and acquired or new flag changes all go
 * through Get, which falls back to the emblem with the default ID when the requested ID is not in
 * the list.
 */
using System.Collections.Generic;
using static Wizard.Data;

namespace Wizard {
	public class EmblemMgr {

		private List<Emblem> _list = new List<Emblem>();

		public void Add(Emblem emblem){
			_list.Add(emblem);
		}
		
		public List<Emblem> GetList(){
			return _list;
		}

		public Emblem Get(int id){
			Emblem data = _list.Find(x => x._id == id);

			if(data == null){
				data = Get(Data.Load.data._defaultEmblemId);
			}

			return data;
		}

		public string GetResourcePath(int id){
			return Get(id)._path;
		}

		public void Acquired(int id){
			Get(id).Acquired();
		}

		public void UnsetNew(int id){
			Get(id).UnsetNew();
		}

		public void SetNew(int id){
			Get(id).SetNew();
		}
	}
}
