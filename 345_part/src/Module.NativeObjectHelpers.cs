/*
 * Works on native objects reached through 32-bit pointers plus fixed byte offsets. Several array
 * containers share one layout: start pointer at +4, end of used elements at +8 and end of storage
 * at +12, with elements of 36, 28 or 4 bytes. The methods here empty, tear down, count, index and
 * step through those arrays. Node containers keep a head node pointer at +4 and a count at +8, and
 * the methods here reach the links and values inside their nodes. A few methods act on larger
 * objects: they reset per-item state across pages, clamp a byte range, set flags and test a device
 * context.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module
{
	/// <summary>
	/// Reads the 32-bit values at offsets 24 and 28 of c and passes them to elb and then ekv, in
	/// that order.
	/// </summary>
	public static unsafe void ela(J* c)
	{
		int* p = (int*)((nint)c + 24);
		elb(*p);
		int* p2 = (int*)((nint)c + 28);
		ekv(*p2);
	}

	/// <summary>
	/// Reaches ela through eld and does no work of its own.
	/// </summary>
	public static unsafe void elc(J* c)
	{
		eld(c);
	}

	public static unsafe void eld(J* c)
	{
		ela(c);
	}

	/// <summary>
	/// Calls elc on the object whose pointer is stored at +164, but only while the flag byte at
	/// +168 is set.
	/// </summary>
	public static unsafe void ele(K* c)
	{
		if (*(sbyte*)((nint)c + 168) != 0)
		{
			*(sbyte*)((nint)c + 168) = (sbyte)0;
			// The flag is cleared before elc runs, so a second call to ele skips the work instead
			// of repeating it, even when that call comes from inside elc.
			elc((J*)(*(int*)((nint)c + 164)));
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool elf(K* c, l* DC)
	{
		int result = 0;
		// Reports a raster printer: GetDeviceCaps index 2 (TECHNOLOGY) must equal 2
		// (DT_RASPRINTER) and index 1 (DRIVERVERSION) must be nonzero. Any other device, or a
		// driver version of zero, gives false.
		if (GetDeviceCaps(DC, 2) == 2 && GetDeviceCaps(DC, 1) != 0)
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	/// <summary>
	/// Writes aFirst to offset 0 and aLast to offset 4, then returns the same pointer.
	/// </summary>
	[SpecialName]
	public static unsafe co* elg(co* c, uint aFirst, uint aLast)
	{
		*(int*)((nint)c + 0) = (int)aFirst;
		*(int*)((nint)c + 4) = (int)aLast;
		return (co*)c;
	}

	/// <summary>
	/// Copies only the fields at +4 and +8 from d into c. The field at offset 0 of c keeps its old
	/// value.
	/// </summary>
	public static unsafe bi* elr(bi* c, bi* d)
	{
		*(int*)((nint)c + 4) = *(int*)((nint)d + 4);
		*(int*)((nint)c + 8) = *(int*)((nint)d + 8);
		return (bi*)c;
	}

	/// <summary>
	/// Copies the pair at +8/+12 into +16/+20, so afterwards the second pair equals the first.
	/// </summary>
	public static unsafe void elt(O* c)
	{
		*(int*)((nint)c + 16) = *(int*)((nint)c + 8);
		*(int*)((nint)c + 20) = *(int*)((nint)c + 12);
	}

	/// <summary>
	/// Visits every page of c and every item on each page, and calls elt on each item that ejy
	/// accepts. Both loops re-read the array bounds on each pass. Each loop stops when the array
	/// start is null or the index reaches the count.
	/// </summary>
	public static unsafe void elu(J* c)
	{
		uint pageIndex = 0u;
		J* pages = (J*)((nint)c + 8);
		J* pagesFirst = (J*)((nint)pages + 4);
		for (;;)
		{
			uint first = (uint)(*(int*)pagesFirst);
			if (first == 0u)
			{
				break;
			}
			// Pages are 4-byte entries, so the count is the byte span shifted right by 2. For
			// example, start 4096 and end 4108 give 12 bytes, which is 3 pages.
			int pageCount = *(int*)((nint)pages + 8) - (int)first >> 2;
			if (pageIndex >= (uint)pageCount)
			{
				break;
			}
			N* page = efu(c, pageIndex);
			uint itemIndex = 0u;
			N* items = (N*)((nint)page + 20);
			N* itemsFirst = (N*)((nint)items + 4);
			for (;;)
			{
				uint itemFirst = (uint)(*(int*)itemsFirst);
				if (itemFirst == 0u)
				{
					break;
				}
				// Items use the same 4-byte count rule, read from the array at +20 of the page.
				int itemCount = *(int*)((nint)items + 8) - (int)itemFirst >> 2;
				if (itemIndex >= (uint)itemCount)
				{
					break;
				}
				if (ejy(eiz(page, itemIndex)))
				{
					elt(eiz(page, itemIndex));
				}
				itemIndex += 1u;
			}
			pageIndex += 1u;
		}
	}

	/// <summary>
	/// Empties Rects first: it frees the buffer and zeroes start, end and capacity. Because of
	/// this, Rects is left empty whenever ejy rejects the selection.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool emc(K* c, O* Selection, std.o* Rects)
	{
		uint buffer = (uint)(*(int*)((nint)Rects + 4));
		if (buffer != 0u)
		{
			delete((void*)buffer);
		}
		*(int*)((nint)Rects + 4) = 0;
		*(int*)((nint)Rects + 8) = 0;
		*(int*)((nint)Rects + 12) = 0;
		if (!ejy(Selection))
		{
			return false;
		}
		uint from = (uint)(*(int*)((nint)Selection + 8));
		uint to;
		// The range passed to emb ends at start + length - 1. A selection starting at 5 with
		// length 3 gives from 5 and to 7.
		return emb(c, from, to = from + (uint)(*(int*)((nint)Selection + 12)) - 1u, Rects);
	}

	/// <summary>
	/// Stores Value in the byte at +180 and calls ecz only when the stored byte actually changes.
	/// Repeated calls with the same value do nothing.
	/// </summary>
	public static unsafe void emg(K* c, [MarshalAs(UnmanagedType.U1)] bool Value)
	{
		if (*(byte*)((nint)c + 180) != (Value ? 1 : 0))
		{
			*(bool*)((nint)c + 180) = Value;
			ecz(c);
		}
	}

	/// <summary>
	/// Runs edg before reading the byte at +181, so the result reflects any change edg makes there.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool emh(K* c)
	{
		edg(c);
		return *(sbyte*)((nint)c + 181) != 0;
	}

	/// <summary>
	/// Clamps a requested byte range to the size ecw reports and returns how many of the requested
	/// bytes fall inside it.
	/// </summary>
	public static unsafe uint emi(K* c, uint FromByte, uint NumBytes)
	{
		// A zero-length request returns 0 before edg or ecw run.
		if (NumBytes == 0u)
		{
			return 0u;
		}
		edg(c);
		uint total = ecw(c);
		// An empty total, or a start at or past the end, gives 0.
		if (total == 0u || FromByte >= total)
		{
			return 0u;
		}
		// With total 100, FromByte 90 and NumBytes 20, end is 110, so total stays 100 and the
		// result is 10. With FromByte 10, end is 30, total becomes 30 and the result is 20.
		uint end = NumBytes + FromByte;
		if (total >= end)
		{
			total = end;
		}
		return total - FromByte;
	}

	/// <summary>
	/// Puts the array in its empty state by nulling start, end and capacity. Offset 0 is not
	/// written.
	/// </summary>
	[SpecialName]
	public static unsafe std.cx* emj(std.cx* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.cx*)c;
	}

	/// <summary>
	/// Destroys each 36-byte element in [start, end) through dzu, then frees the buffer. Finally it
	/// zeroes all three pointers, so a repeated call finds nothing to free.
	/// </summary>
	public static unsafe void emk(std.cx* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			std.af af;
			dzu(first, *(int*)((nint)c + 8), (std.cw*)c, af);
			delete((void*)(*(int*)((nint)c + 4)));
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	/// <summary>
	/// Returns through d an iterator holding the array start. emm does the same with the end
	/// pointer.
	/// </summary>
	public static unsafe std.I* eml(std.cx* c, std.I* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	public static unsafe std.I* emm(std.cx* c, std.I* d)
	{
		*(int*)d = *(int*)((nint)c + 8);
		return d;
	}

	/// <summary>
	/// Elements are 36 bytes, so 72 used bytes give a count of 2. A null start counts as empty.
	/// </summary>
	public static unsafe uint emn(std.cx* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		int count;
		if (first == 0u)
		{
			count = 0;
		}
		else
		{
			int byteLength = *(int*)((nint)c + 8) - (int)first;
			count = byteLength / 36;
		}
		return (uint)count;
	}

	/// <summary>
	/// Hands an empty array, or an index at or past the count, to erb. It then returns start + _Off
	/// * 36; for example, index 2 lies 72 bytes into the buffer.
	/// </summary>
	public static unsafe H* emo(std.cx* c, uint _Off)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first == 0u || (uint)((*(int*)((nint)c + 8) - (int)first) / 36) <= _Off)
		{
			erb(c);
		}
		return (H*)((int)(_Off * 36u) + *(int*)((nint)c + 4));
	}

	/// <summary>
	/// The last element begins 36 bytes before the end pointer, so the array must hold at least one
	/// element.
	/// </summary>
	public static unsafe H* emp(std.cx* c)
	{
		return (H*)(*(int*)((nint)c + 8) - 36);
	}

	/// <summary>
	/// Performs the same teardown as emk: destroy the elements, free the buffer, zero the pointers.
	/// </summary>
	public static unsafe void ems(std.cx* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			std.af af;
			dzu(first, *(int*)((nint)c + 8), (std.cw*)c, af);
			delete((void*)(*(int*)((nint)c + 4)));
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	[SpecialName]
	public static unsafe std.I* dxd(std.I* c)
	{
		return (std.I*)c;
	}

	/// <summary>
	/// emt and emu both return the element address the iterator holds.
	/// </summary>
	public static unsafe H* emt(std.I* c)
	{
		return (H*)(*(int*)c);
	}

	public static unsafe H* emu(std.I* c)
	{
		return (H*)(*(int*)c);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool emx(std.I* c, std.I* _Right)
	{
		return *(int*)c == *(int*)_Right;
	}

	/// <summary>
	/// Writes into d the position _Off 36-byte elements further on and leaves c unchanged. A
	/// negative _Off moves back.
	/// </summary>
	public static unsafe std.I* emy(std.I* c, std.I* d, int _Off)
	{
		*(int*)d = _Off * 36 + *(int*)c;
		return d;
	}

	/// <summary>
	/// Gives the distance in elements: iterators 108 bytes apart give 3.
	/// </summary>
	public static unsafe int emz(std.I* c, std.I* _Right)
	{
		int byteLength = *(int*)c - *(int*)_Right;
		return byteLength / 36;
	}

	/// <summary>
	/// Returns the head node pointer stored at +4, wrapped as an iterator in d.
	/// </summary>
	public static unsafe std.be.bf* end(std.be* c, std.be.bf* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ene(std.be* c)
	{
		return *(int*)((nint)c + 8) == 0;
	}

	/// <summary>
	/// Stores in d the node that erv finds for _Keyval.
	/// </summary>
	public static unsafe std.be.bf* eni(std.be* c, std.be.bf* d, uint* _Keyval)
	{
		*(int*)d = erv(c, _Keyval);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool enj(std.be.dd* c, std.be.dd* _Right)
	{
		return *(int*)c == *(int*)_Right;
	}

	/// <summary>
	/// Tests two node iterators for inequality by their stored pointers. enw, eog, eph and eqg work
	/// the same way; enj, etd, eue, emx and eqq test equality.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool enk(std.be.dd* c, std.be.dd* _Right)
	{
		int differs = 0;
		if (*(int*)c == *(int*)_Right)
		{
			differs = 0;
		}
		else
		{
			differs = 1;
		}
		return differs != 0;
	}

	[SpecialName]
	public static unsafe std.be.bf* enl(std.be.bf* c)
	{
		*(int*)c = 0;
		return (std.be.bf*)c;
	}

	/// <summary>
	/// A node's value starts 12 bytes into the node, after three 4-byte link fields. enx, eoh, eoi,
	/// esh and etg use the same offset.
	/// </summary>
	public static unsafe std.cc* enm(std.be.bf* c)
	{
		return (std.cc*)(*(int*)c + 12);
	}

	/// <summary>
	/// enn and eno move the iterator in place through esf and ese and return it, so calls can be
	/// chained.
	/// </summary>
	public static unsafe std.be.bf* enn(std.be.bf* c)
	{
		esf((std.be.dd*)c);
		return (std.be.bf*)c;
	}

	public static unsafe std.be.bf* eno(std.be.bf* c)
	{
		ese((std.be.dd*)c);
		return (std.be.bf*)c;
	}

	/// <summary>
	/// Returns the head node pointer at +4 of the container as the iterator.
	/// </summary>
	public static unsafe std.cj.ck* ens(std.cj* c, std.cj.ck* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool enw(std.cj.dh* c, std.cj.dh* _Right)
	{
		int differs = 0;
		if (*(int*)c == *(int*)_Right)
		{
			differs = 0;
		}
		else
		{
			differs = 1;
		}
		return differs != 0;
	}

	public static unsafe std.cm* enx(std.cj.ck* c)
	{
		return (std.cm*)(*(int*)c + 12);
	}

	/// <summary>
	/// Returns the head node pointer at +4 of the container as the iterator.
	/// </summary>
	public static unsafe std.bb.bc* eod(std.bb* c, std.bb.bc* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eoe(std.bb* c)
	{
		return *(int*)((nint)c + 8) == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eog(std.bb.dn* c, std.bb.dn* _Right)
	{
		int differs = 0;
		if (*(int*)c == *(int*)_Right)
		{
			differs = 0;
		}
		else
		{
			differs = 1;
		}
		return differs != 0;
	}

	public static unsafe std.cg* eoh(std.bb.bc* c)
	{
		return (std.cg*)(*(int*)c + 12);
	}

	public static unsafe std.cg* eoi(std.bb.bc* c)
	{
		return (std.cg*)(*(int*)c + 12);
	}

	/// <summary>
	/// The container is empty exactly when the count at +8 is zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eom(std.dq* c)
	{
		return *(int*)((nint)c + 8) == 0;
	}

	[SpecialName]
	public static unsafe std.ec* eot(std.ec* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.ec*)c;
	}

	/// <summary>
	/// Elements here get no per-element teardown. The buffer is freed directly and the pointers are
	/// zeroed; epn, epv, eqa, eqi, eqn and eqt do the same.
	/// </summary>
	public static unsafe void eou(std.ec* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	public static unsafe std.bw* eov(std.ec* c, std.bw* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	/// <summary>
	/// Entries are 4 bytes, so 20 used bytes give 5.
	/// </summary>
	public static unsafe uint eow(std.ec* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		int count;
		if (first == 0u)
		{
			count = 0;
		}
		else
		{
			int byteLength = *(int*)((nint)c + 8) - (int)first;
			count = byteLength >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Hands an empty array or an out-of-range index to evm, then returns start + _Off * 4.
	/// </summary>
	public static unsafe N** eox(std.ec* c, uint _Off)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first == 0u || (uint)(*(int*)((nint)c + 8) - (int)first >> 2) <= _Off)
		{
			evm(c);
		}
		return (N**)((int)(_Off * 4u) + *(int*)((nint)c + 4));
	}

	/// <summary>
	/// Moves d _Off 4-byte entries away from the position in c.
	/// </summary>
	public static unsafe std.bw* epa(std.bw* c, std.bw* d, int _Off)
	{
		*(int*)d = _Off * 4 + *(int*)c;
		return d;
	}

	public static unsafe std.bt.bu* epe(std.bt* c, std.bt.bu* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eph(std.bt.ei* c, std.bt.ei* _Right)
	{
		int differs = 0;
		if (*(int*)c == *(int*)_Right)
		{
			differs = 0;
		}
		else
		{
			differs = 1;
		}
		return differs != 0;
	}

	public static unsafe N** epi(std.bt.bu* c)
	{
		return (N**)(*(int*)c + 12);
	}

	/// <summary>
	/// Runs the same bounds test as eox, but calls ewl instead.
	/// </summary>
	public static unsafe O** epk(std.W* c, uint _Off)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first == 0u || (uint)(*(int*)((nint)c + 8) - (int)first >> 2) <= _Off)
		{
			ewl(c);
		}
		return (O**)((int)(_Off * 4u) + *(int*)((nint)c + 4));
	}

	public static unsafe void epn(std.W* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	[SpecialName]
	public static unsafe std.bo* epo(std.bo* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.bo*)c;
	}

	/// <summary>
	/// Destroys each 28-byte element through dzu before freeing the buffer, then zeroes the
	/// pointers.
	/// </summary>
	public static unsafe void epp(std.bo* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			std.af af;
			dzu(first, *(int*)((nint)c + 8), (std.ej*)c, af);
			delete((void*)(*(int*)((nint)c + 4)));
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	/// <summary>
	/// Elements are 28 bytes, so 84 used bytes give a count of 3.
	/// </summary>
	public static unsafe uint epq(std.bo* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		int count;
		if (first == 0u)
		{
			count = 0;
		}
		else
		{
			int byteLength = *(int*)((nint)c + 8) - (int)first;
			count = byteLength / 28;
		}
		return (uint)count;
	}

	/// <summary>
	/// epr and fvk match: an empty array or an index at or past the count goes to ewt before the
	/// address start + _Off * 28 is formed.
	/// </summary>
	public static unsafe aw* epr(std.bo* c, uint _Off)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first == 0u || (uint)((*(int*)((nint)c + 8) - (int)first) / 28) <= _Off)
		{
			ewt(c);
		}
		return (aw*)((int)(_Off * 28u) + *(int*)((nint)c + 4));
	}

	public static unsafe aw* fvk(std.bo* c, uint _Off)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first == 0u || (uint)((*(int*)((nint)c + 8) - (int)first) / 28) <= _Off)
		{
			ewt(c);
		}
		return (aw*)((int)(_Off * 28u) + *(int*)((nint)c + 4));
	}

	/// <summary>
	/// eps and fvl do no bounds test, so callers must pass an index below the count from epq.
	/// </summary>
	public static unsafe aw* eps(std.bo* c, uint _Off)
	{
		return (aw*)((int)(_Off * 28u) + *(int*)((nint)c + 4));
	}

	public static unsafe aw* fvl(std.bo* c, uint _Off)
	{
		return (aw*)((int)(_Off * 28u) + *(int*)((nint)c + 4));
	}

	[SpecialName]
	public static unsafe std.br* epu(std.br* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.br*)c;
	}

	public static unsafe void epv(std.br* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	/// <summary>
	/// Counts 4-byte entries: the used byte span shifted right by 2.
	/// </summary>
	public static unsafe uint epw(std.br* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		int count;
		if (first == 0u)
		{
			count = 0;
		}
		else
		{
			int byteLength = *(int*)((nint)c + 8) - (int)first;
			count = byteLength >> 2;
		}
		return (uint)count;
	}

	/// <summary>
	/// Indexes with no bounds test; _Off must be below the count from epw.
	/// </summary>
	public static unsafe uint* epx(std.br* c, uint _Off)
	{
		return (uint*)((int)(_Off * 4u) + *(int*)((nint)c + 4));
	}

	[SpecialName]
	public static unsafe std.cq* epz(std.cq* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.cq*)c;
	}

	public static unsafe void eqa(std.cq* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	public static unsafe std.cp* eqb(std.cq* c, std.cp* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	/// <summary>
	/// Returns the end pointer at +8 as the iterator; eqb returns the start.
	/// </summary>
	public static unsafe std.cp* eqc(std.cq* c, std.cp* d)
	{
		*(int*)d = *(int*)((nint)c + 8);
		return d;
	}

	public static unsafe co* eqe(std.cp* c)
	{
		return (co*)(*(int*)c);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eqg(std.cp* c, std.cp* _Right)
	{
		int differs = 0;
		if (*(int*)c == *(int*)_Right)
		{
			differs = 0;
		}
		else
		{
			differs = 1;
		}
		return differs != 0;
	}

	[SpecialName]
	public static unsafe std.cu* eqh(std.cu* c)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		return (std.cu*)c;
	}

	public static unsafe void eqi(std.cu* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	public static unsafe std.ct* eqj(std.cu* c, std.ct* d)
	{
		*(int*)d = *(int*)((nint)c + 4);
		return d;
	}

	public static unsafe std.ct* eqk(std.cu* c, std.ct* d)
	{
		*(int*)d = *(int*)((nint)c + 8);
		return d;
	}

	/// <summary>
	/// Indexes with no bounds test; _Off must be below the used count.
	/// </summary>
	public static unsafe int* eql(std.cu* c, uint _Off)
	{
		return (int*)((int)(_Off * 4u) + *(int*)((nint)c + 4));
	}

	public static unsafe void eqn(std.cu* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	public static unsafe int* eqo(std.ct* c)
	{
		return (int*)(*(int*)c);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eqq(std.ct* c, std.ct* _Right)
	{
		return *(int*)c == *(int*)_Right;
	}

	/// <summary>
	/// Gives the distance in 4-byte entries: 16 bytes apart give 4.
	/// </summary>
	public static unsafe int eqr(std.ct* c, std.ct* _Right)
	{
		int byteLength = *(int*)c - *(int*)_Right;
		return byteLength >> 2;
	}

	public static unsafe void eqt(std.o* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			delete((void*)first);
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	/// <summary>
	/// Calls ell on the object embedded at +4 of c.
	/// </summary>
	public static unsafe void equ(std.dw* c)
	{
		ell((bi*)((nint)c + 4));
	}

	/// <summary>
	/// Measures to the storage end at +12 rather than the used end, so it counts allocated slots.
	/// 360 bytes of storage give 10.
	/// </summary>
	public static unsafe uint eqv(std.cx* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		int count;
		if (first == 0u)
		{
			count = 0;
		}
		else
		{
			int byteLength = *(int*)((nint)c + 12) - (int)first;
			count = byteLength / 36;
		}
		return (uint)count;
	}

	/// <summary>
	/// Resets the array, then allocates room for _Capacity elements. Start and end both point at
	/// the new buffer, so no elements exist yet, and capacity points size bytes past start. A zero
	/// capacity returns false and allocates nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eqx(std.cx* c, uint _Capacity)
	{
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
		if (_Capacity == 0u)
		{
			return false;
		}
		// 119304647 × 36 = 4294967292 is the largest multiple of 36 that fits in 32 bits, so any
		// larger request would overflow size. Those requests go to eyr instead.
		if (119304647u < _Capacity)
		{
			eyr(c);
		}
		else
		{
			uint size = _Capacity * 36u;
			int buffer = @new(size);
			*(int*)((nint)c + 4) = buffer;
			*(int*)((nint)c + 8) = buffer;
			*(int*)((nint)c + 12) = (int)size + buffer;
		}
		return true;
	}

	/// <summary>
	/// Destroys the elements in [_First, _Last) through dzu without freeing storage.
	/// </summary>
	public static unsafe void eqy(std.cx* c, H* _First, H* _Last)
	{
		std.af af;
		dzu(_First, _Last, (std.cw*)c, af);
	}

	public static unsafe void eqz(std.cx* c)
	{
		uint first = (uint)(*(int*)((nint)c + 4));
		if (first != 0u)
		{
			std.af af;
			dzu(first, *(int*)((nint)c + 8), (std.cw*)c, af);
			delete((void*)(*(int*)((nint)c + 4)));
		}
		*(int*)((nint)c + 4) = 0;
		*(int*)((nint)c + 8) = 0;
		*(int*)((nint)c + 12) = 0;
	}

	/// <summary>
	/// Fills _Count slots starting at _Ptr with copies of _Val through fjz, then returns the
	/// address just past them. For example, _Count 2 returns _Ptr + 72.
	/// </summary>
	public static unsafe H* era(std.cx* c, H* _Ptr, uint _Count, H* _Val)
	{
		std.af af;
		fjz(_Ptr, _Count, _Val, (std.cw*)c, af);
		return (H*)((int)(_Count * 36u) + (nint)_Ptr);
	}

	[SpecialName]
	public static unsafe std.er* erc(std.er* c, std.cw* _Al)
	{
		return (std.er*)c;
	}

	[SpecialName]
	public static unsafe std.cw* erd(std.cw* c)
	{
		return (std.cw*)c;
	}

	[SpecialName]
	public static unsafe std.I* dxd(std.I* c, H* _Ptr)
	{
		*(int*)c = (int)_Ptr;
		return (std.I*)c;
	}

	/// <summary>
	/// Writes into d the position _Off 36-byte elements before c.
	/// </summary>
	public static unsafe std.I* emz(std.I* c, std.I* d, int _Off)
	{
		*(int*)d = *(int*)c - _Off * 36;
		return d;
	}

	/// <summary>
	/// Reads node fields: the bytes at +20 and +21, the 32-bit value at +12, and the link slots at
	/// +0, +4 and +8.
	/// </summary>
	public static unsafe sbyte* ere(std.da.db* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	public static unsafe sbyte* erf(std.da.db* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	public static unsafe uint* erg(std.da.db* _Pnode)
	{
		return (uint*)((nint)_Pnode + 12);
	}

	public static unsafe std.da.db** erh(std.da.db* _Pnode)
	{
		return (std.da.db**)_Pnode;
	}

	public static unsafe std.da.db** eri(std.da.db* _Pnode)
	{
		return (std.da.db**)((nint)_Pnode + 4);
	}

	public static unsafe std.da.db** erj(std.da.db* _Pnode)
	{
		return (std.da.db**)((nint)_Pnode + 8);
	}

	/// <summary>
	/// Returns the element count stored at +8.
	/// </summary>
	public static unsafe uint erl(std.be* c)
	{
		return (uint)(*(int*)((nint)c + 8));
	}

	/// <summary>
	/// Stores in d the node that eyx returns for _Keyval.
	/// </summary>
	public static unsafe std.be.bf* erm(std.be* c, std.be.bf* d, uint* _Keyval)
	{
		*(int*)d = eyx(c, _Keyval);
		return d;
	}

	/// <summary>
	/// ero returns the head node address itself as a link slot. ers and ert return the head's slots
	/// at +8 and +4.
	/// </summary>
	public static unsafe std.da.db** ero(std.be* c)
	{
		return (std.da.db**)(*(int*)((nint)c + 4));
	}

	public static unsafe std.da.db** ers(std.be* c)
	{
		return (std.da.db**)(*(int*)((nint)c + 4) + 8);
	}

	public static unsafe std.da.db** ert(std.be* c)
	{
		return (std.da.db**)(*(int*)((nint)c + 4) + 4);
	}

	/// <summary>
	/// The first 4 bytes of a stored value are read as an unsigned 32-bit number.
	/// </summary>
	public static unsafe uint* erx(std.cc* _Val)
	{
		return (uint*)_Val;
	}

	[SpecialName]
	public static unsafe std.cy* ery(std.cy* c)
	{
		return (std.cy*)c;
	}

	/// <summary>
	/// Compares the two values as unsigned 32-bit numbers, so a value with the top bit set sorts
	/// after small values.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool erz(std.cz* c, uint* _Left, uint* _Right)
	{
		return (uint)(*(int*)_Left) < (uint)(*(int*)_Right);
	}

	/// <summary>
	/// Frees the node and ignores _Size. esb, etc and eud leave their node untouched.
	/// </summary>
	public static unsafe void esa(std.et* c, std.da.db* _Ptr, uint _Size)
	{
		delete((void*)_Ptr);
	}

	public static unsafe void esb(std.et* c, std.da.db* _Ptr)
	{
	}

	[SpecialName]
	public static unsafe std.em* esc(std.em* c)
	{
		return (std.em*)c;
	}

	[SpecialName]
	public static unsafe std.be.dd* esd(std.be.dd* c, std.da.db* _Pnode)
	{
		*(int*)c = (int)_Pnode;
		return (std.be.dd*)c;
	}

	public static unsafe std.da.db* esg(std.be.dd* c)
	{
		return (std.da.db*)(*(int*)c);
	}

	[SpecialName]
	public static unsafe std.be.bf* enl(std.be.bf* c, std.da.db* _Pnode)
	{
		*(int*)c = (int)_Pnode;
		return (std.be.bf*)c;
	}

	public static unsafe std.cc* esh(std.be.bf* c)
	{
		return (std.cc*)(*(int*)c + 12);
	}

	/// <summary>
	/// Provides the same node accessors, over the df node layout.
	/// </summary>
	public static unsafe sbyte* esi(std.df.dg* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	public static unsafe sbyte* esj(std.df.dg* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	public static unsafe uint* esk(std.df.dg* _Pnode)
	{
		return (uint*)((nint)_Pnode + 12);
	}

	public static unsafe std.df.dg** esl(std.df.dg* _Pnode)
	{
		return (std.df.dg**)_Pnode;
	}

	public static unsafe std.df.dg** esm(std.df.dg* _Pnode)
	{
		return (std.df.dg**)((nint)_Pnode + 4);
	}

	public static unsafe std.df.dg** esn(std.df.dg* _Pnode)
	{
		return (std.df.dg**)((nint)_Pnode + 8);
	}

	/// <summary>
	/// Stores in d the node that ezg returns for _Keyval.
	/// </summary>
	public static unsafe std.cj.ck* esp(std.cj* c, std.cj.ck* d, uint* _Keyval)
	{
		*(int*)d = ezg(c, _Keyval);
		return d;
	}

	public static unsafe std.df.dg** esr(std.cj* c)
	{
		return (std.df.dg**)(*(int*)((nint)c + 4));
	}

	public static unsafe std.df.dg** esv(std.cj* c)
	{
		return (std.df.dg**)(*(int*)((nint)c + 4) + 8);
	}

	public static unsafe std.df.dg** esw(std.cj* c)
	{
		return (std.df.dg**)(*(int*)((nint)c + 4) + 4);
	}

	public static unsafe uint* esz(std.cm* _Val)
	{
		return (uint*)_Val;
	}

	[SpecialName]
	public static unsafe std.de* eta(std.de* c)
	{
		return (std.de*)c;
	}

	/// <summary>
	/// Frees the node and ignores _Size.
	/// </summary>
	public static unsafe void etb(std.eu* c, std.df.dg* _Ptr, uint _Size)
	{
		delete((void*)_Ptr);
	}

	public static unsafe void etc(std.eu* c, std.df.dg* _Ptr)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool etd(std.cj.dh* c, std.cj.dh* _Right)
	{
		return *(int*)c == *(int*)_Right;
	}

	public static unsafe std.df.dg* ete(std.cj.dh* c)
	{
		return (std.df.dg*)(*(int*)c);
	}

	[SpecialName]
	public static unsafe std.cj.ck* etf(std.cj.ck* c, std.df.dg* _Pnode)
	{
		*(int*)c = (int)_Pnode;
		return (std.cj.ck*)c;
	}

	public static unsafe std.cm* etg(std.cj.ck* c)
	{
		return (std.cm*)(*(int*)c + 12);
	}

	/// <summary>
	/// eth and eti move the iterator in place through ezm and ezl and return it.
	/// </summary>
	public static unsafe std.cj.ck* eth(std.cj.ck* c)
	{
		ezm((std.cj.dh*)c);
		return (std.cj.ck*)c;
	}

	public static unsafe std.cj.ck* eti(std.cj.ck* c)
	{
		ezl((std.cj.dh*)c);
		return (std.cj.ck*)c;
	}

	/// <summary>
	/// In these nodes the bytes sit at +20 and +21, the links at +0, +4 and +8, and the value at
	/// +12.
	/// </summary>
	public static unsafe sbyte* etj(std.dl.dm* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 20);
	}

	public static unsafe sbyte* etk(std.dl.dm* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 21);
	}

	public static unsafe std.dl.dm** etl(std.dl.dm* _Pnode)
	{
		return (std.dl.dm**)_Pnode;
	}

	public static unsafe std.dl.dm** etm(std.dl.dm* _Pnode)
	{
		return (std.dl.dm**)((nint)_Pnode + 4);
	}

	public static unsafe std.dl.dm** etn(std.dl.dm* _Pnode)
	{
		return (std.dl.dm**)((nint)_Pnode + 8);
	}

	public static unsafe std.cg* eto(std.dl.dm* _Pnode)
	{
		return (std.cg*)((nint)_Pnode + 12);
	}

	/// <summary>
	/// Returns the element count stored at +8.
	/// </summary>
	public static unsafe uint etq(std.bb* c)
	{
		return (uint)(*(int*)((nint)c + 8));
	}

	public static unsafe std.dl.dm** ett(std.bb* c)
	{
		return (std.dl.dm**)(*(int*)((nint)c + 4));
	}

	public static unsafe std.dl.dm** etx(std.bb* c)
	{
		return (std.dl.dm**)(*(int*)((nint)c + 4) + 8);
	}

	public static unsafe std.dl.dm** ety(std.bb* c)
	{
		return (std.dl.dm**)(*(int*)((nint)c + 4) + 4);
	}

	[SpecialName]
	public static unsafe std.di* eub(std.di* c)
	{
		return (std.di*)c;
	}

	/// <summary>
	/// Frees the node and ignores _Size.
	/// </summary>
	public static unsafe void euc(std.ev* c, std.dl.dm* _Ptr, uint _Size)
	{
		delete((void*)_Ptr);
	}

	public static unsafe void eud(std.ev* c, std.dl.dm* _Ptr)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eue(std.bb.dn* c, std.bb.dn* _Right)
	{
		return *(int*)c == *(int*)_Right;
	}

	public static unsafe std.dl.dm* euf(std.bb.dn* c)
	{
		return (std.dl.dm*)(*(int*)c);
	}

	[SpecialName]
	public static unsafe std.bb.bc* eug(std.bb.bc* c, std.dl.dm* _Pnode)
	{
		*(int*)c = (int)_Pnode;
		return (std.bb.bc*)c;
	}

	/// <summary>
	/// Moves the iterator in place through ezw and returns it.
	/// </summary>
	public static unsafe std.bb.bc* eoj(std.bb.bc* c)
	{
		ezw((std.bb.dn*)c);
		return (std.bb.bc*)c;
	}

	/// <summary>
	/// These nodes keep a byte at +17, an O pointer at +12, and link slots at +0 and +8.
	/// </summary>
	public static unsafe sbyte* euh(std.ds.dt* _Pnode)
	{
		return (sbyte*)((nint)_Pnode + 17);
	}

	public static unsafe O** eui(std.ds.dt* _Pnode)
	{
		return (O**)((nint)_Pnode + 12);
	}

	public static unsafe std.ds.dt** euj(std.ds.dt* _Pnode)
	{
		return (std.ds.dt**)_Pnode;
	}

	public static unsafe std.ds.dt** euk(std.ds.dt* _Pnode)
	{
		return (std.ds.dt**)((nint)_Pnode + 8);
	}

	/// <summary>
	/// Returns the element count stored at +8.
	/// </summary>
	public static unsafe uint eun(std.dq* c)
	{
		return (uint)(*(int*)((nint)c + 8));
	}

	/// <summary>
	/// Returns the head node's link slot at +4.
	/// </summary>
	public static unsafe std.ds.dt** euq(std.dq* c)
	{
		return (std.ds.dt**)(*(int*)((nint)c + 4) + 4);
	}

	public static unsafe O** eus(O** _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Compares the two stored O pointers as unsigned 32-bit addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool eut(std.dp* c, O** _Left, O** _Right)
	{
		return (uint)(*(int*)_Left) < (uint)(*(int*)_Right);
	}
}
