/*
 * Keeps Degree records in a list. Resource path lookups and acquired or new flag changes all go
 * through Get, which falls back to the degree with the default ID when the requested ID is not in
 * the list.
 */
using System.Collections.Generic;
using static Wizard.Data;

namespace Wizard {
	public class DegreeMgr {

		private List<Degree> _list = new List<Degree>();

		public void Add(Degree degree){
			_list.Add(degree);
		}
		
		public List<Degree> GetList(){
			return _list;
		}

		public Degree Get(int id){
			Degree data = _list.Find(x => x._id == id);

			if(data == null){
				data = Get(Data.Load.data._defaultDegreeId);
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
