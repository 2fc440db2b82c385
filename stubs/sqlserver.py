#!/usr/bin/env python3
# Stand-in for SQL Server, for trying and testing the configurator where no SQL Server can run.
# It is not a database: it speaks just enough TDS (PRELOGIN, LOGIN7, SQL batch) for System.Data.SqlClient
# under Mono, prints "LOGIN user=<user> database=<database>" for each login and "SQL <text>" for each
# batch, and answers each with success.
# Use: python3 stubs/sqlserver.py PORT   (listens on 127.0.0.1:PORT; the instance is 127.0.0.1,PORT)
import socketserver
import struct
import sys

PRELOGIN, LOGIN7, SQL_BATCH, RESPUESTA = 0x12, 0x10, 0x01, 0x04


def b_varchar(texto):
    return bytes([len(texto)]) + texto.encode('utf-16-le')


def token(tipo, datos):
    return bytes([tipo]) + struct.pack('<H', len(datos)) + datos


DONE = bytes([0xFD]) + struct.pack('<HHQ', 0, 0, 0)


class Conexion(socketserver.BaseRequestHandler):
    def lee(self, n):
        datos = b''
        while len(datos) < n:
            parte = self.request.recv(n - len(datos))
            if not parte:
                return None
            datos += parte
        return datos

    def lee_mensaje(self):
        # Un mensaje son paquetes de cabecera de 8 bytes; el bit 1 del estado marca el último
        cuerpo = b''
        while True:
            cabecera = self.lee(8)
            if cabecera is None:
                return None, None
            tipo, estado, largo = struct.unpack('>BBH', cabecera[:4])
            parte = self.lee(largo - 8)
            if parte is None:
                return None, None
            cuerpo += parte
            if estado & 0x01:
                return tipo, cuerpo

    def envia(self, datos):
        self.request.sendall(struct.pack('>BBHHBB', RESPUESTA, 0x01, len(datos) + 8, 0, 1, 0) + datos)

    def handle(self):
        while True:
            tipo, cuerpo = self.lee_mensaje()
            if tipo is None:
                return
            if tipo == PRELOGIN:
                # Opciones VERSION y ENCRYPTION (0x02: sin cifrado), luego sus datos
                opciones = 2 * 5 + 1
                tabla = struct.pack('>BHH', 0x00, opciones, 6) + struct.pack('>BHH', 0x01, opciones + 6, 1) + b'\xff'
                self.envia(tabla + bytes([14, 0, 0, 0, 0, 0]) + b'\x02')
            elif tipo == LOGIN7:
                print('LOGIN user=%s database=%s' % (cadena(cuerpo, 40), cadena(cuerpo, 68)), flush=True)
                loginack = token(0xAD, b'\x01' + struct.pack('>I', 0x74000004) + b_varchar('sqlserver.py') + bytes([14, 0, 0, 0]))
                envchange = token(0xE3, b'\x04' + b_varchar('4096') + b_varchar('4096'))
                self.envia(loginack + envchange + DONE)
            elif tipo == SQL_BATCH:
                encabezados = struct.unpack('<I', cuerpo[:4])[0]
                print('SQL ' + cuerpo[encabezados:].decode('utf-16-le'), flush=True)
                self.envia(DONE)


def cadena(cuerpo, posicion):
    # Par (desplazamiento, largo en caracteres) del cuerpo de LOGIN7, en UTF-16LE
    desplazamiento, largo = struct.unpack('<HH', cuerpo[posicion:posicion + 4])
    return cuerpo[desplazamiento:desplazamiento + 2 * largo].decode('utf-16-le')


class Servidor(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    with Servidor(('127.0.0.1', int(sys.argv[1])), Conexion) as servidor:
        servidor.serve_forever()
