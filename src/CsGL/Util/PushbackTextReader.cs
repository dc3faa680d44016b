/*
 * Wraps a TextReader so that characters can be pushed back and read again, while counting newlines
 * into Line. Pushed-back characters sit in a fixed ring buffer and are served, most recent first,
 * before the wrapped reader is read.
 */
using System.IO;

namespace CsGL.Util
{
	internal class PushbackTextReader:TextReader
	{
		private TextReader reader;
		private int[] buf;
		private uint index, length;
		private int line = 1;
		public int Line {get{return line;}}

		public PushbackTextReader(TextReader t, int myBufSize)
		{
			this.reader=t;
			this.buf=new int[myBufSize];
		}

		public override int Peek()
		{
			if(length!=0)
				return buf[index];
			else
				return reader.Peek();
		}

		public override int Read()
		{
			int ch=0;
			if(length!=0)
			{
				ch=buf[index];
				index++; length--;
				if(index>=buf.Length)
					index=0;
			}
			else
				ch=reader.Read();
			if(ch=='\n')
				line++;
			return ch;
		}

		public override int Read(char[] buffer, int anIndex, int count)
		{
			int origCount=0;
			int ch;
			while(length!=0 && count>0)
			{
				ch=buf[index++];length--;
				if(index>=buf.Length)
					index=0;
				switch(ch)
				{
					case -1:
						return origCount; //EOF
					case '\n':
						line++;
						break;
					default:
						break;
				}
				buffer[anIndex++]=(char)ch;
				count--;
				origCount++;
			}
			// Once the buffer is drained, the rest comes from the wrapped reader, and its newlines
			// are counted by scanning what it wrote.
			int read=reader.Read(buffer, anIndex, count);
			origCount+=read;
			int i=read+anIndex;
			while(i-->anIndex)
				if(buffer[i]=='\n')
					line++;
			return origCount;
		}

		public virtual void Unread(int c)
		{
			if(c=='\n')
				line--;
			// Stepping index back makes the last unread character the first one read. When the
			// buffer is full, length stays capped and the oldest pushed-back character is
			// overwritten.
			this.index= (index == 0) ? (uint)buf.Length - 1 : index - 1;
			buf[index]=c;
			if(length<buf.Length)
				length++;
		}
	}
}
